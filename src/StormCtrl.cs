using UnityEngine;

public class StormCtrl : MonoBehaviour {

    AudioSource mAudioSource;

    public AudioClip mAudioClip;

	// Use this for initialization
	void Start () {

        mAudioSource = transform.gameObject.transform.GetComponent<AudioSource>();

        mAudioSource.clip = mAudioClip;
        mAudioSource.loop = true;
        // PlayDelayed takes seconds, so the looping storm clip starts one second after Start.
        mAudioSource.PlayDelayed(1);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
