using UnityEngine;

public class BrickDestroy : MonoBehaviour
{
    private Transform m_Transform;

    // Use this for initialization
    void Start()
    {

        m_Transform = gameObject.GetComponent<Transform>();


    }

    // Update is called once per frame
    void Update()
    {
        // Destroys a piece once it falls below y = -25.
        if (m_Transform.position.y < -25f)
        {
            Destroy(gameObject);

        }

    }
}
