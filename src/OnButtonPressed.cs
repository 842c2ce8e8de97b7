/*
 * Drives a press-and-hold capture button. Pressing sets isDown, and while it stays set FixedUpdate
 * starts ShareREC recording once and fills mSlider step by step. When the slider is full, isDown
 * is cleared, which stops the recording on the next fixed step. Img_SavePic is then shown for two
 * seconds after a two-second wait. The pointer-up and pointer-exit handlers do nothing, so only a
 * full slider ends the hold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using cn.sharerec;
/// <summary>
/// 相册中拍照图片
/// </summary>
public class OnButtonPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{

    public bool isDown;
    bool isRecording;
    float lastIsDownTime;
    float nowTime;
    public float curTime;
    public Slider mSlider;
    /// <summary>
    /// 保存截图的Image
    /// </summary>
    public GameObject Img_SavePic;
    /// <summary>
    /// Minimum gap in seconds between slider steps.
    /// </summary>
    float delay = 0.2f;
    float coolingTime = 1;
    // Update is called once per frame
    void Update()
    {

    }


    void FixedUpdate()
    {
        if (isDown)
        {
            // Each step adds Time.deltaTime, which inside FixedUpdate is the fixed step, and steps
            // come about every 0.2 s. With a 0.02 s fixed step and coolingTime 1, the slider needs
            // 50 steps, about 10 s.
            if (Time.time - lastIsDownTime > delay)
            {
                Debug.Log("长按");
                lastIsDownTime = Time.time;
                curTime += Time.deltaTime;
                mSlider.value = curTime / coolingTime;
                Debug.Log("图标的值：" + mSlider.value);
                if (mSlider.value >= 1f)
                {
                    isDown = false;
                    curTime = 0;
                    mSlider.value = 0;
                    StartCoroutine(Img_SavePicFalse());
                }
            }
            if (!isRecording)
            {
                isRecording = true;
                StartRecord();
            }
        }
        else
        {
            // While not pressed, this calls StopRecorder on every fixed step, not only once.
            isRecording = false;
            StopRecord();
        }
    }

    ///==============================视屏分享处理====================
    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        nowTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {



    }

    public void OnPointerExit(PointerEventData eventData)
    {


    }



    /// <summary>
    /// 视频分享功能
    /// </summary>
    private void StartRecord()
    {
        ShareREC.StartRecorder();

    }

    private void StopRecord()
    {
        ShareREC.StopRecorder();
    }

    public IEnumerator Img_SavePicFalse()
    {
        yield return new WaitForSeconds(2f);
        Img_SavePic.SetActive(true);
        yield return new WaitForSeconds(2f);
        Img_SavePic.SetActive(false);
    }
}
