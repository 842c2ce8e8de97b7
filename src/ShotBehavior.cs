using UnityEngine;

public class ShotBehavior : MonoBehaviour
{
    private Vector3 target;
    // Start is called before the first frame update
    void Start()
    {
        Transform m_camera = Camera.main.transform;
        gameObject.transform.LookAt(m_camera);
        // Not normalised: the shot covers this whole offset in one second, aiming 0.3 below the
        // camera.
        target = m_camera.position - this.transform.position;
        target = target + new Vector3(0, -0.3f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += target * Time.deltaTime * 1;
    }
}
