using UnityEngine;

public class BoatCtrl : MonoBehaviour
{
    public float speed = 5.0f;
    // Start is called before the first frame update
    void Start()
    {
        // Each boat is destroyed 20 seconds after spawning, wherever it is.
        Destroy(gameObject, 20.0f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
    }
}
