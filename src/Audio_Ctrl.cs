/*
 * Plays one of three clips on the object's AudioSource. Each method sets clip, pitch and volume,
 * then calls Play.
 */
using UnityEngine;
using UnityEngine.UI;

public class Audio_Ctrl : MonoBehaviour
{
    public AudioClip Bark_Clip;
    public AudioClip Eat_Clip;
    public AudioClip Walk_Clip;

    // Use this for initialization
    void Start()
    {

    }

    public void Au_Bark()
    {
        gameObject.GetComponent<AudioSource>().clip = Bark_Clip;
        gameObject.GetComponent<AudioSource>().pitch = 2.0f;
        // Volume is set on every call because the source keeps its last value. Without the resets
        // in Au_Eat and Au_Walk, the 0.1 set here would carry over to them.
        gameObject.GetComponent<AudioSource>().volume = 0.1f;
        gameObject.GetComponent<AudioSource>().Play();
    }

    public void Au_Eat()
    {
        gameObject.GetComponent<AudioSource>().clip = Eat_Clip;
        gameObject.GetComponent<AudioSource>().pitch = 0.8f;
        gameObject.GetComponent<AudioSource>().volume = 1.0f;
        gameObject.GetComponent<AudioSource>().Play();

    }
    public void Au_Walk()
    {
        gameObject.GetComponent<AudioSource>().clip = Walk_Clip;
        gameObject.GetComponent<AudioSource>().pitch = 1f;
        gameObject.GetComponent<AudioSource>().volume = 1.0f;
        gameObject.GetComponent<AudioSource>().Play();

    }
}
