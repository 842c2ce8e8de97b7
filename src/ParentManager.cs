/*
 * Shows one randomly chosen child of this object and keeps rotating the object around the up axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParentManager : MonoBehaviour
{
    int index;
    List<GameObject> allchilds = new List<GameObject>();
    void Start()
    {
        // Random.Range with ints excludes the upper bound, so index is 0 to 4. With too few
        // children every child ends hidden, and a child after the fifth is never picked.
        index = Random.Range(0, 5);
        foreach (Transform item in transform)
        {
            allchilds.Add(item.gameObject);
        }

        for (int i = 0; i < allchilds.Count; i++)
        {
            if (i == index)
            {
                allchilds[i].SetActive(true);
            }
            else
            {
                allchilds[i].SetActive(false);
            }
        }

    }

    
    void Update()
    {
        // Turns one degree per frame, so the speed depends on the frame rate.
        gameObject.transform.Rotate(Vector3.up * 1f);
    }
}
