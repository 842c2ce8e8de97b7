using UnityEngine;

public class Sun_Rotate : MonoBehaviour {

	public float speed = 8f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Yaw speed is in degrees per second and does not depend on frame rate, because of
		// deltaTime.
		transform.Rotate (0, speed * Time.deltaTime, 0,Space.Self);
	}
}
