/*
 * One effect entry, as listed in Root_Eff, with public setters for a JSON mapper to fill.
 */
using UnityEngine;

public class ListItem_Eff
{
    public ListItem_Eff()
    {

    }
    //u特效ID
    public int id { get; set; }

    //u特效名称
    public string effectName { get; set; }
    
    //u特效预览图标
    public string effImageUrl { get; set; }
    
    //u热度，弹出量
    public int popCount { get; set; }
    
    //u特效地址
    public string effectUrl { get; set; }
}
