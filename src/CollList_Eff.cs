/*
 * One collected effect, an id and a name, as held in Root_CollList.list.
 */
using UnityEngine;

[System.Serializable]
public class CollList_Eff
{
    public int id;
    public string effectName;
}
