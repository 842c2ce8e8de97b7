/*
 * Recolors a row of bottom tab buttons so that one tab shows its highlighted label color and
 * sprite and the others show the dim ones. ColorChangeBtn picks the tab by index and also re-arms
 * the pull-to-refresh flags on the HP and TX scroll lists. BtnReturnAROrTxOrSc_Color picks the tab
 * from a name and shows or hides Bottom_Title. Both read labels from strList, which Start fills,
 * so neither may run before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottomBtnCtrl : MonoBehaviour
{
	public GameObject Bottom_Title;

	/// <summary>
	/// These arrays are indexed in step with BottomBtn and strList: sprite_Green[i] and
	/// sprite_Gray[i] belong to button i, so each array needs at least BottomBtn.Length entries.
	/// </summary>
	public Sprite[] sprite_Green;
	public Sprite[] sprite_Gray;
	public Button[] BottomBtn;

	private string stringFont;
	private Sprite sprite_Bottom;

	List<string> strList;

	// Use this for initialization
	void Start () 
	{

		// Holds four labels in button order, so strList[i] throws if there are more than four
		// buttons.
		strList = new List<string> ();
		strList.Add ("首页");
		strList.Add ("特效");
		strList.Add ("AR");
		strList.Add ("我");
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void ColorChangeBtn(int j)
	{
		// Tab j gets the highlight and every other tab gets the dim look. For example, j = 2
		// highlights the third button. A j outside 0..Length-1 leaves all tabs dim.
		for (int i = 0; i < BottomBtn.Length; i++) {
			stringFont = strList [i];
			if (i == j) {
				stringFont = string.Format ("<color=#0FB053FF>{0}</color>", stringFont);
				sprite_Bottom = sprite_Green [i];
			} 
			else {
				stringFont = string.Format ("<color=#CBCBCBFF>{0}</color>", stringFont);
				sprite_Bottom = sprite_Gray [i];
			}
			BottomBtn [i].transform.Find ("Text").GetComponent<Text> ().text = stringFont;
			BottomBtn [i].transform.GetComponent<Image> ().sprite = sprite_Bottom;
			Debug.Log (stringFont + "字体啊··················");
		}
		//每次按钮点击的时候 开启定时监听
		ButtonScrollListHP.GetInstance.isTime = true;
		ButtonScrollListTX.GetInstance.isTime = true;
	}

	public void BtnReturnAROrTxOrSc_Color(string btnName)
	{
		if (btnName == "mu") {
			Bottom_Title.SetActive (false);
			for (int i = 0; i < BottomBtn.Length; i++) {
				stringFont = strList [i];
				// In the "mu" case the highlighted tab depends on UIManager.btnParams on the same
				// object: "fh" selects tab 0 and any other value selects tab 1.
				if (this.gameObject.transform.GetComponent<UIManager>().btnParams == "fh")
                {
					if (i == 0)
					{
						stringFont = string.Format("<color=#0FB053FF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Green[i];
					}
					else
					{
						stringFont = string.Format("<color=#CBCBCBFF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Gray[i];
					}
				}
				else
				{
					if (i == 1)
					{
						stringFont = string.Format("<color=#0FB053FF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Green[i];
					}
					else
					{
						stringFont = string.Format("<color=#CBCBCBFF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Gray[i];
					}
				}
				BottomBtn [i].transform.GetComponent<Image> ().sprite = sprite_Bottom;
				BottomBtn [i].transform.Find ("Text").GetComponent<Text> ().text = stringFont;
            }
		} else {
			Bottom_Title.SetActive (true);
			// Outside "mu" the title bar is shown. "fh" and "sy" highlight tab 0, "tx" highlights
			// tab 1, and any other name changes only the title bar.
			if (btnName == "fh") {
					for (int i = 0; i < BottomBtn.Length; i++) {
					stringFont = strList [i];
					if (i == 0) {
						stringFont = string.Format ("<color=#0FB053FF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Green [i];
					} else {
						stringFont = string.Format ("<color=#CBCBCBFF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Gray [i];
					}
					BottomBtn [i].transform.GetComponent<Image> ().sprite = sprite_Bottom;
					BottomBtn [i].transform.Find ("Text").GetComponent<Text> ().text = stringFont;
					}
			} else if (btnName == "tx") {
				for (int i = 0; i < BottomBtn.Length; i++) {
					stringFont = strList [i];
					if (i == 1) {
						stringFont = string.Format ("<color=#0FB053FF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Green [i];
					} else {
						stringFont = string.Format ("<color=#CBCBCBFF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Gray [i];
					}
					BottomBtn [i].transform.GetComponent<Image> ().sprite = sprite_Bottom;
					BottomBtn [i].transform.Find ("Text").GetComponent<Text> ().text = stringFont;
				}
			}
			else if(btnName == "sy")
			{
				for (int i = 0; i < BottomBtn.Length; i++) {
					stringFont = strList [i];
					if (i == 0) {
						stringFont = string.Format ("<color=#0FB053FF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Green [i];
					} else {
						stringFont = string.Format ("<color=#CBCBCBFF>{0}</color>", stringFont);
						sprite_Bottom = sprite_Gray [i];
					}
					BottomBtn [i].transform.GetComponent<Image> ().sprite = sprite_Bottom;
					BottomBtn [i].transform.Find ("Text").GetComponent<Text> ().text = stringFont;
				}
			}
		}
	}
}
