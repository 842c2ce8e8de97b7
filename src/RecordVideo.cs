/*
 * Toggles ShareREC screen recording from a single button and asks whether to share once a
 * recording stops. RecordBtnClick alternates between start and stop and swaps the button sprite.
 * StopRecord shows RemindGO, and its two answers, LoginCommunity and NotLoginCommunity, both close
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using cn.sharerec;
/// <summary>
/// 录制视频
/// </summary>
public class RecordVideo : MonoBehaviour
{
    /// <summary>
    /// 分享到社区提示
    /// </summary>
    public GameObject RemindGO;
    /// <summary>
    /// 视屏录制
    /// </summary>
    public Sprite expan;
    public Sprite back;
    public GameObject btnObj;
    Button recordBtnImage;
    /// <summary>
    /// True when the next click should start recording.
    /// </summary>
    public bool isRecord = true;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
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
        RemindGO.SetActive(true);
    }

    public void LoginCommunity()
    {
        RemindGO.SetActive(false);
        // Sets the share text first, then opens ShareREC's share view for the recording.
        ShareREC.SetText("Alex分享：-------");
        ShareREC.ShowShare();
    }

    public void NotLoginCommunity()
    {
        RemindGO.SetActive(false);
    }


    public void RecordBtnClick()
    {
        if (isRecord)
        {
            StartRecord();
            recordBtnImage = btnObj.GetComponent<Button>();
            recordBtnImage.GetComponent<Image>().sprite = back;
        }
        else
        {
            StopRecord();
            recordBtnImage = btnObj.GetComponent<Button>();
            recordBtnImage.GetComponent<Image>().sprite = expan;
        }
        isRecord = !isRecord;
    }
}
