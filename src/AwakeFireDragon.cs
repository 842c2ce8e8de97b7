using UnityEngine;

/// <summary>
/// Loops the fire dragon clip at half pitch and half volume for as long as the object exists.
/// </summary>
public class AwakeFireDragon : MonoBehaviour {

    private AudioSource mAudioSource;

    public AudioClip FireDragon_Clip;

    // Use this for initialization
    void Start () {

        mAudioSource = gameObject.GetComponent<AudioSource>();
        mAudioSource.clip = FireDragon_Clip;
        mAudioSource.pitch = 0.5f;
        mAudioSource.volume = 0.5f;
        mAudioSource.loop = true;
        mAudioSource.Play();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
