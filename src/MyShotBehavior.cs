using UnityEngine;

public class MyShotBehavior : MonoBehaviour
{
    private Vector3 target;
    // Start is called before the first frame update
    void Start()
    {
        // Fixed at start, it flies back along the camera's view at 100 units per second.
        target = -Camera.main.transform.forward;
        Destroy(gameObject, 10f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += target * Time.deltaTime * 100;
    }
}
