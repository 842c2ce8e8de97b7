/*
 * Reply holding a status message, a status code and a list of CollList_Eff entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class Root_CollList
{
    public string statusMsg;
    public List<CollList_Eff> list;
    public string statusCode;
}
