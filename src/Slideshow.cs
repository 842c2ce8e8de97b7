using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the home page's banner pages in turn: every interval the next page marker is switched on
/// and the pager on this object (ButtonScrollListHorizontal) moves to that page. Starts disabled;
/// GetImgsFromInterface enables it once every banner is in.
/// </summary>
public class Slideshow : MonoBehaviour
{
    public float interval = 3f;
    int page;
    float nextTime;

    void OnEnable()
    {
        nextTime = Time.time + interval;
    }

    void Update()
    {
        GameObject[] pages = GetImgsFromInterface.GetInstance.PageImgs;
        if (Time.time < nextTime || pages.Length == 0)
        {
            return;
        }
        nextTime = Time.time + interval;
        page = (page + 1) % pages.Length;
        if (pages[page] != null)
        {
            pages[page].GetComponent<Toggle>().isOn = true;
            SendMessage("MoveToPage" + (page + 1), true);
        }
    }
}
