/*
 * Links path points into a chain through P_Next, with P_Paretn as the back link. SetNext keeps
 * both links consistent when a node is replaced or cleared with null. The editor draws each point
 * as an icon.
 */
using UnityEngine;

//当前点
public class PathNode : MonoBehaviour
{
    //父节点
    public PathNode P_Paretn;

    //下一点
    public PathNode P_Next;

    //设置下一点
    public void SetNext(PathNode node)
    {
        if (P_Next != null)
        {
            //去除下一点的父节点
            P_Next.P_Paretn = null;
        }
        P_Next = node;
        //新下一点的父节点设为this
        if (node != null)
        {
            node.P_Paretn = this;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Point.png");
    }
}
