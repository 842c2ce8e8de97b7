using UnityEngine;

public class BulletDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Every bullet is removed 3 seconds after it spawns, whether it hit anything or not.
        Destroy(gameObject,3);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
