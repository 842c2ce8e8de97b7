using UnityEngine;

/// <summary>
/// Plays Rmb_Clip once at start at half volume; nothing else here touches the AudioSource.
/// </summary>
public class AwakeRMB : MonoBehaviour {

    private AudioSource mAudioSource;
    public AudioClip Rmb_Clip;


    // Use this for initialization
    void Start () {

        mAudioSource = gameObject.GetComponent<AudioSource>();
        mAudioSource.clip = Rmb_Clip;
        mAudioSource.pitch = 1.0f;
        mAudioSource.volume = 0.5f;
        mAudioSource.loop = false;
        mAudioSource.Play();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
