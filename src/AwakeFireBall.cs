/*
 * Plays sendSound when the object starts. When it collides with a "Ground"-tagged object, it swaps
 * to collSound, plays that, and logs the other object's name.
 */
using UnityEngine;

public class AwakeFireBall : MonoBehaviour
{

    AudioSource mAudioSource;

    public AudioClip sendSound;
    public AudioClip collSound;

    void Start()
    {
        mAudioSource = GetComponent<AudioSource>();
        mAudioSource.clip = sendSound;
        mAudioSource.Play();
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            mAudioSource.clip = collSound;
            mAudioSource.Play();
            Debug.Log("Enter" + coll.gameObject.name);
        }
    }
}
