using UnityEngine;
using UnityEngine.UI;

public class MFBtnEdit_Ctrl : MonoBehaviour {
    Button btn;
	// Use this for initialization
	void Start () {
        btn = transform.GetComponent<Button>();
        // The listener is attached at Start, so clicks before then do nothing.
        btn.onClick.AddListener(ClickBtn);
    }

    // Update is called once per frame
    void Update () {
		
	}

    //拍照后的编辑功能页面ClickBtn事件
    public void ClickBtn()
    {
        MyFBtnCtrl.Instance.SelectedTick();
    }
}
