/*
 * Each left click casts a ray from the main camera. If the hit object's tag parses as an index
 * into mAudioSource, that source plays and any other playing source is stopped. StopAudioPlay
 * stops every source.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour {

	private Ray ray;

	private RaycastHit hit;

	public AudioSource[] mAudioSource;

	private int intTag;

	// Use this for initialization
	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {

		CameraSendRay ();

	}

	private void CameraSendRay(){

		if (Input.GetMouseButtonDown (0)) {

			ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			// Tags that aren't whole numbers or fall outside the array, such as "3" with three
			// sources, are ignored.
			if (Physics.Raycast (ray, out hit) && int.TryParse (hit.transform.tag, out intTag) && intTag >= 0 && intTag < mAudioSource.Length) {

				for (int i = 0; i < mAudioSource.Length; i++) {

					if (mAudioSource [i].isPlaying && i != intTag) {
						mAudioSource [i].Stop ();
					} else {

						mAudioSource [intTag].Play ();
					}
				}
			}
		} 
	}

	public void StopAudioPlay(){

		for (int i = 0; i < mAudioSource.Length; i++) {

			mAudioSource [i].Stop ();

		}
	}











}
