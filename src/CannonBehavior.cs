using UnityEngine;

public class CannonBehavior : MonoBehaviour
{
    public Transform m_cannonRot;
    public Transform m_muzzle;
    public GameObject m_shotPrefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Either Space or a left click fires one shot per press.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            Shoot();
        }
    }

    public void Shoot()
    {
        GameObject obj = Instantiate<GameObject>(m_shotPrefab, m_muzzle.position, m_muzzle.rotation);
        // Each shot is destroyed after 5 seconds.
        Destroy(obj, 5f);
    }
}
