/*
 * Gives every ImageCellData in the scene a generated name and counts, and logs an item's data when
 * its Button is clicked. When editing of textInput ends, it logs the item whose name matches the
 * entered text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EasyAR;

public class TestDemo : MonoBehaviour {

    private int index;//记录循环次数
    public InputField textInput;//输入框
    private List<ImageCellData> imageDatas;//存储图片数据

    void Start()
    {
        //为每个ImageCellData添加点击事件
        imageDatas = new List<ImageCellData>(FindObjectsOfType<ImageCellData>());
        foreach (var item in imageDatas)
        {
            // Values follow the order in which FindObjectsOfType returned the items. For example,
            // the third item gets "name2", likemarke 12 and collectCount 22.
            item.name = "name" + index;
            item.likemarke = 10 + index;
            item.collectCount = 20 + index;
            index++;

            //为每个图片添加点击事件
            Button bt = item.GetComponent<Button>();
            // Each ImageCellData needs a Button on the same object, and each listener captures its
            // own bt and item.
            bt.onClick.AddListener(() => OnScrollCellButtonClicked(bt, item));
        }

        //输入框结束编辑，触发此方法
        textInput.onEndEdit.AddListener((v) => Onevaluechanged(v));
    }

    void Onevaluechanged(string name)
    {
        //根据图片名查找，打印图片对应信息
        var imageData = FindWithName(name); 
        if (null != imageData)
        {
            Debug.LogFormat("你查找的图片名：{0}--点赞数：{1}--收藏数：{2}",imageData.name,imageData.likemarke,imageData.collectCount);
        }
        else
        {
            Debug.Log("没有：" + name + " 这张图的信息");
        }
    }

    void Update()
    {
    }

    //按钮点击事件
    void OnScrollCellButtonClicked(Button button,ImageCellData imagedata)
    {
        Debug.LogFormat("图片名：{0}--点赞数：{1}--收藏数：{2}-被点击的按钮名称：{3}", imagedata.name, imagedata.likemarke, imagedata.collectCount,button.name);
    }

    //查找图片
    public ImageCellData FindWithName(string name)
    {
        // Returns the first item whose name matches exactly, or null when the list is missing,
        // empty or has no match.
        ImageCellData data = null;
        if (this.imageDatas != null && this.imageDatas.Count > 0)
        {
            data = this.imageDatas.Find((v) =>
            {
                return v.name == name;
            });
        }       
        return data;
    }
}
