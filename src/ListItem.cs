/*
 * One banner entry that LitJson fills through its public setters; LoadImgFromUrl reads imageUrl
 * from each.
 */
using UnityEngine;

public class ListItem
{
    public ListItem()
    {

    }
    //id
    public int id { get; set; }
    //place
    public string place { get; set; }
    //imageUrl
    public string imageUrl { get; set; }
    //clickUrl
    public string clickUrl { get; set; }
    //remark
    public string remark { get; set; }
    //order_index
    public int order_index { get; set; }
}
