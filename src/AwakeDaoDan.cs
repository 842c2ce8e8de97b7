/*
 * Plays a two-part sound sequence on the object's AudioSource: the flight clip first, then the
 * explosion clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AwakeDaoDan : MonoBehaviour
{

    private AudioSource mAudioSource;

    public AudioClip DaoDanFei_Clip;
    public AudioClip DaoDanBaoZha_Clip;

    // Use this for initialization
    void Start()
    {
        mAudioSource = gameObject.GetComponent<AudioSource>();

        gameObject.GetComponent<AudioSource>().pitch = 1.0f;
        mAudioSource.clip = DaoDanFei_Clip;
        gameObject.GetComponent<AudioSource>().Play();

        StartCoroutine(PlayDaoDanAudio());
    }

    /// <summary>
    /// Play on a source that is already playing restarts its clip. The flight clip therefore starts
    /// at 0 and again at 0.3 seconds. The explosion clip starts at 0.3 + 0.3 + 2.0 = 2.6 seconds
    /// and restarts at 2.9.
    /// </summary>
    IEnumerator PlayDaoDanAudio()
    {
        yield return new WaitForSeconds(0.3f);
        gameObject.GetComponent<AudioSource>().Play();
        gameObject.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForSeconds(2.0f);
        mAudioSource.clip = DaoDanBaoZha_Clip;

        gameObject.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.3f);
        gameObject.GetComponent<AudioSource>().Play();

    }


}
