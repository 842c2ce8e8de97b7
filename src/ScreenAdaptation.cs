/*
 * Picks the CanvasScaler match mode once at start by comparing the screen's aspect ratio with an
 * 800 by 600 design.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 项目启动屏幕适配相关类
/// </summary>
public class ScreenAdaptation : MonoBehaviour
{
    void Start()
    {
        float designWidth = 800;
        float designHeight = 600;
        float width = 0;
        float height = 0;
        float screenMatch = 0;
        width = Screen.width;
        height = Screen.height;
        float designAspect = designWidth / designHeight;   //设计的长宽比
        float deviceAspect = width / height;  //实际设备的长宽比
        // Screens narrower than 4:3 match width, others match height. A 1080 by 1920 portrait
        // screen (0.56 against 1.33) sets screenMatch to about 2.37 and the match to 0, while 1920
        // by 1080 leaves screenMatch at 0 and sets the match to 1.
        if (deviceAspect < designAspect)
        {
            Debug.Log("hhh");
            screenMatch = designAspect / deviceAspect;
        }
        // Only whether screenMatch is zero matters; its value is not used further.
        CanvasScaler c = transform.GetComponent<CanvasScaler>();
        if (screenMatch == 0)
        {
            c.matchWidthOrHeight = 1;
        }
        else
        {
            c.matchWidthOrHeight = 0;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
