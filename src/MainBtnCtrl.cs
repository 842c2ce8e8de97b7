/*
 * Drives a bottom tab bar in which btns[i] pairs with the page goes[i]. The selected tab's page is
 * shown and its button and label are tinted green, while every other page is hidden and tinted
 * grey. Bottom_Title is hidden only while tab 2 is selected. BtnReturnAROrTx selects tab 0 for
 * "fh" and tab 1 for "tx", and ignores any other string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainBtnCtrl : MonoBehaviour {
    //保存下方按钮组件
    public Button[] btns;
    //保存按钮的位置信息
    public string btnIndex;
    //保存按钮对应的UI页面
    public GameObject[] goes;
    public GameObject Bottom_Title;
    /// <summary>
    /// Holds the last index parsed by BtnChangeColor.
    /// </summary>
    public int j = 0;
	void Start () {
       

    }
	
	// Update is called once per frame
	void Update () {
	}

    //获取底边栏按钮的调用方法
    public void BtnChangeColor(string btnI)
    {
        // int.Parse throws on text that is not a number. An index outside btns matches no tab, so
        // every page is hidden and every button turns grey. For example, "1" shows goes[1].
        j = int.Parse(btnI);
        
        // goes must be at least as long as btns, and each button needs a child named "Text".
        for (int i = 0; i < btns.Length; i++)
        {
            if (i == j)
            { 
                goes[i].SetActive(true);
                btns[i].GetComponent<Image>().color = Color.green;
                btns[i].transform.Find("Text").GetComponent<Text>().color = Color.green;

               // Tab 2 is the only page shown without Bottom_Title.
               if (i == 2)
               {
                  Bottom_Title.SetActive(false);
               }
               else
               {
                  Bottom_Title.SetActive(true);
               }

            }
            else
            {
                goes[i].SetActive(false);
                btns[i].GetComponent<Image>().color = Color.grey;
                btns[i].transform.Find("Text").GetComponent<Text>().color = Color.grey;
            }
         }
    }

    //返回AR或者TX的页面
    public void BtnReturnAROrTx(string btnName)
    {
        // Both branches follow the same pattern as BtnChangeColor, with a fixed index and
        // Bottom_Title always shown.
        if (btnName == "fh")
        {
            for (int i = 0; i < btns.Length; i++)
            {
                if (i == 0)
                {
                    goes[i].SetActive(true);
                    btns[i].GetComponent<Image>().color = Color.green;
                    btns[i].transform.Find("Text").GetComponent<Text>().color = Color.green;
                    Bottom_Title.SetActive(true);
                }
                else
                {
                    goes[i].SetActive(false);
                    btns[i].GetComponent<Image>().color = Color.grey;
                    btns[i].transform.Find("Text").GetComponent<Text>().color = Color.grey;
                }
            }
        }
        if (btnName == "tx")
        {
            for (int i = 0; i < btns.Length; i++)
            {
                if (i == 1)
                {
                    goes[i].SetActive(true);
                    btns[i].GetComponent<Image>().color = Color.green;
                    btns[i].transform.Find("Text").GetComponent<Text>().color = Color.green;
                    Bottom_Title.SetActive(true);
                }
                else
                {
                    goes[i].SetActive(false);
                    btns[i].GetComponent<Image>().color = Color.grey;
                    btns[i].transform.Find("Text").GetComponent<Text>().color = Color.grey;
                }
            }
        }
    }
}
