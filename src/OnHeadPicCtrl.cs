using UnityEngine;
using UnityEngine.EventSystems;

public class OnHeadPicCtrl : MonoBehaviour, IPointerExitHandler
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Leaving the head picture ends name editing on the SetHeadPic found on the object named "GO".
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        GameObject.Find("GO").transform.GetComponent<SetHeadPic>().EditEndName();
    }
}
