/*
 * Reply holding a status message, a status code and a list of ListItem_Eff entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class Root_Eff
{

    public Root_Eff()
    {

    }
    //u返回信息
    public string statusMsg { get; set; }
    //u内容列表
    public List<ListItem_Eff> list { get; set; }

    //u状态码
    public string statusCode { get; set; }
}
