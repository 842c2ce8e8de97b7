/*
 * Banner list reply parsed by JsonMapper: a status message, a status code and the list of ListItem
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class Root {

    public Root()
    {

    }
    //statusMsg
    public string statusMsg { get; set; }
    //list
    public List<ListItem> list { get; set; }
    //statusCode
    public string statusCode { get; set; }
}
