/*
 * Switches between title tabs. The tab at the given index shows its underline with IndexSprite
 * while the others are cleared, and the grid's children are then filtered by tag to match. Start
 * caches every Transform under GridConnentFather, including the father itself, for the show-all
 * case.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffTitleBtnCtrl : MonoBehaviour {

    public Button[] btns;
    private string btnIndex;
    private int j;
    public Transform GridConnentFather;
    public Transform[] GridConnentChildren;
    public Sprite IndexSprite;
    void Start() {
        GridConnentChildren = GridConnentFather.GetComponentsInChildren<Transform>();
    }

    // Update is called once per frame
    void Update() {

    }
    /// <summary>
    /// btnI must be a numeric string, since int.Parse throws otherwise; an index outside btns
    /// clears every underline and filters nothing.
    /// </summary>
    public void BtnChangeColor(string btnI) {
        j = int.Parse(btnI);
        for (int i = 0; i < btns.Length; i++) {
            if (i == j) {
                btns[i].transform.Find("Img_Line").GetComponent<Image>().color = new Color(1, 1, 1, 1f);
                btns[i].transform.Find("Img_Line").GetComponent<Image>().sprite = IndexSprite;
                SetAvtiveEff(j + string.Empty);
            }
            else {
                btns[i].transform.Find("Img_Line").GetComponent<Image>().color = Color.clear;
            }
        }
    }

    /// <summary>
    /// Tag "0" reactivates every cached transform and stops at once. Any other tag shows only the
    /// direct children whose tag equals it, so "2" leaves only children tagged "2" visible. With no
    /// children the loop never runs, so even "0" does nothing.
    /// </summary>
    public void SetAvtiveEff(string effTag) {
        foreach (Transform item in GridConnentFather) {
            if (effTag == "0") {
                foreach (var childItem in GridConnentChildren) {
                    childItem.gameObject.SetActive(true);
                }
                break;
            }
            if (item.tag == effTag) {
                item.gameObject.SetActive(true);
            }
            else {
                item.gameObject.SetActive(false);
            }
            Debug.Log(item.tag);
        }
    }


}
