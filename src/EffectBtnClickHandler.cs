/*
 * Passes a clicked effect's URL, name and id from eff to the shared MainScreen and UIManager
 * instances, then calls their GetEffName and ClickEffBtn.
 */
using UnityEngine;
using UnityEngine.UI;
public class EffectBtnClickHandler : MonoBehaviour {

    public ListItem_Eff eff;
    void Start() {
        Button button = gameObject.transform.GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    void Update() {

    }
    private void OnClick() {
        MainScreen.GetInstance.url = eff.effectUrl; //当前《---》》特效URL
        UIManager.GetInstance.clickGoName = eff.effectName; //点击名称
        MainScreen.GetInstance.GetEffName();
        Debug.Log("面板的特效名称；；；；；；；；；；" + eff.effectName);
        UIManager.GetInstance.imgId = eff.id; //点击Id
        UIManager.GetInstance.ClickEffBtn();
    }
}
