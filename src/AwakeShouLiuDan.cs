/*
 * Waits, then plays the drop clip and later the explosion clip on the object's AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AwakeShouLiuDan : MonoBehaviour
{

    AudioSource mAudioSource;

    public AudioClip ZhaDanDiaoLuo_Clip;
    public AudioClip DaBaoZha_Clip;

    // Use this for initialization
    void Start()
    {
        mAudioSource = gameObject.GetComponent<AudioSource>();
        StartCoroutine(PlayShouLiuDanAudio());
    }

    /// <summary>
    /// The drop clip starts at 0.5 seconds. The explosion clip starts 2.0 seconds later, at 2.5,
    /// and replaces the drop clip if it is still playing.
    /// </summary>
    IEnumerator PlayShouLiuDanAudio()
    {
        yield return new WaitForSeconds(0.5f);
        mAudioSource.clip = ZhaDanDiaoLuo_Clip;
        gameObject.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(2.0f);
        mAudioSource.clip = DaBaoZha_Clip;
        gameObject.GetComponent<AudioSource>().Play();

    }
}
