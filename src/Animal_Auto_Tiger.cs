/*
 * Moves a tiger straight ahead without path nodes on a fixed timeline. It walks with a looping
 * first clip, and after 1.8 seconds stops, fires "hitting" and plays a one-shot second clip. A
 * further 3.5 seconds later it moves on at double speed with a looping third clip. isStop, set
 * only by the coroutine, gates the forward step in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animal_Auto_Tiger : MonoBehaviour
{
    public float speed = 5.0f;
    bool isStop;
    /// <summary>
    /// Must hold at least three clips, used in order 0, 1, 2.
    /// </summary>
    public AudioClip[] mAudioClips;
    AudioSource mAudioSource;
    public Animator V_Ani;

    // Use this for initialization
    void Start()
    {
        V_Ani = gameObject.GetComponent<Animator>();
        mAudioSource = gameObject.transform.GetComponent<AudioSource>();
        mAudioSource.clip = mAudioClips[0];
        mAudioSource.volume = 1;
        mAudioSource.pitch = 1;
        mAudioSource.loop = true;
        mAudioSource.Play();

        StartCoroutine(PlayTigerAudio());
    }

    // Update is called once per frame
    void Update()
    {
        if (isStop == false)
        {
            transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
        }
    }

    IEnumerator PlayTigerAudio()
    {
        yield return new WaitForSeconds(1.8f);

        isStop = true;

        V_Ani.SetTrigger("hitting");

        mAudioSource.pitch = 0.8f;
        mAudioSource.loop = false;
        mAudioSource.clip = mAudioClips[1];
        // The second clip starts 0.5 seconds after the trigger fires.
        yield return new WaitForSeconds(0.5f);
        mAudioSource.Play();

        yield return new WaitForSeconds(3.0f);

        isStop = false;

        speed = 10.0f;

        mAudioSource.clip = mAudioClips[2];
        mAudioSource.pitch = 1;
        mAudioSource.loop = true;
        mAudioSource.Play();
    }
}
