/*
 * Runs a three-second countdown before taking a screenshot. Screenshots resets the counters and
 * shows the countdown panel. FixedUpdate then hides the GoUI objects, counts steps, lowers the
 * displayed number and, at step 120, starts CameraPic. CameraPic saves through ScreenshotManager,
 * plays the shutter clip, turns MainScreen.isPlay off and back on after half a second, and
 * restores the UI. Save events are subscribed in Start and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GalleryScreenshot : MonoBehaviour
{

    public Texture2D texture;

    bool saved;
    bool saved2;

    public AudioClip Camera_Clip;
    public GameObject[] GoUI;
    public GameObject Im_A_Fc;
    public Text Tx_A_Ct;
    public bool Count_Bl;
    /// <summary>
    /// i counts FixedUpdate steps since Screenshots was called, and Count_Int is the number
    /// displayed.
    /// </summary>
    public int i;
    public int Count_Int = 3;

    // Use this for initialization
    void Start()
    {
        ScreenshotManager.ScreenshotFinishedSaving += ScreenshotSaved;
        ScreenshotManager.ImageFinishedSaving += ImageSaved;
    }

    void OnDestroy()
    {
        ScreenshotManager.ScreenshotFinishedSaving -= ScreenshotSaved;
        ScreenshotManager.ImageFinishedSaving -= ImageSaved;
    }

    public void Screenshots()
    {
        Count_Int = 3;
        i = 0;
        Count_Bl = true;
        Im_A_Fc.SetActive(true);
    }

    IEnumerator SaveAssetImage()
    {
        byte[] bytes = texture.EncodeToPNG();
        string path = Application.persistentDataPath + "/MyImage.png";

        System.IO.File.WriteAllBytes(path, bytes);
        yield return new WaitForEndOfFrame();

        StartCoroutine(ScreenshotManager.SaveExisting(path, true));
    }

    void ScreenshotSaved()
    {
        Debug.Log("screenshot finishedsaving");
        saved = true;
    }

    void ImageSaved()
    {
        Debug.Log(texture.name + "finished saving");
        saved2 = true;
    }

    //播放声音
    IEnumerator PlayAudioNext() {
        yield return new WaitForSeconds(0.5f);
        this.gameObject.transform.GetComponent<MainScreen>().isPlay = true;

    }

    IEnumerator CameraPic() {
        // The first yield delays the save by one frame; the second delays restoring GoUI until the
        // frame after the save coroutine starts.
        yield return null;
        StartCoroutine(ScreenshotManager.Save("MyScreenshot", "ARPhoto", true));
        this.gameObject.transform.GetComponent<MainScreen>().isPlay = false;
        this.gameObject.GetComponent<AudioSource>().clip = Camera_Clip;
        this.gameObject.GetComponent<AudioSource>().Play();
        StartCoroutine("PlayAudioNext");
        yield return null;
        for (int j = 0; j < GoUI.Length; j++) {
            GoUI[j].SetActive(true);
        }
    }
    void FixedUpdate() {
        if (Count_Bl) {
            for (int j = 0; j < GoUI.Length; j++) {
                GoUI[j].SetActive(false);
            }
            i++;
            // The text is set before the checks below, so a new number shows one step late. At the
            // default 0.02 s fixed step, 3 shows through step 31, 2 through step 61 and 1
            // afterwards, and the shot fires at step 120, about 2.4 s in.
            Tx_A_Ct.text = Count_Int.ToString();
            if (i > 30 && i < 60) {
                Count_Int = 2;
            }
            if (i > 60 && i < 90) {
                Count_Int = 1;
            }
            // Count_Bl is cleared in the same step, so CameraPic starts only once per countdown.
            if (i == 120) {
                StartCoroutine(CameraPic());
                Im_A_Fc.SetActive(false);
                Count_Bl = false;
            }
        }
    }
}
