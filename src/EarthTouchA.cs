/*
 * Each click raises SetState. The second click hides EarthFrame, and the third deactivates this
 * object and shows SolarSystem. It spins 25°/s in states 1 and 2. ResetAgain restores state 0 with
 * the object and frame shown.
 */
using UnityEngine;

public class EarthTouchA : MonoBehaviour {

	public GameObject EarthFrame;

	public GameObject SolarSystem;

	public int SetState = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (SetState == 1 || SetState == 2) {
			transform.Rotate (0, 25 * Time.deltaTime, 0, Space.Self);
		}
		
	}

	void OnMouseDown(){

		if (SetState == 0) {
			
		} else if (SetState == 1) {
			EarthFrame.SetActive (false);
		} else if(SetState == 2 || SetState == 3 || SetState == 4){
				
			gameObject.SetActive (false);
			SolarSystem.SetActive (true);

		} 
		SetState++;
	}

	public void ResetAgain(){

		SetState = 0;

		gameObject.SetActive (true);
		EarthFrame.SetActive (true);
		SolarSystem.SetActive (false);

	}


}
