using UnityEngine;

[RequireComponent(typeof(BoxCollider))]

public class presentEffect : MonoBehaviour
{
    bool onOff = false;

    // Start is called before the first frame update
    void Start()
    {
        Aura1Effect.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // A click sets the flag. It is cleared here, the aura is shown, and the collider is
        // disabled so no further clicks arrive.
        if (onOff)
        {
            Debug.Log("boom");
            onOff = false;
            Aura1Effect.SetActive(true);
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public GameObject Aura1Effect;

    void OnMouseDown()
    {
       
        if (onOff == true)
        {
            onOff = false;
        }
        else
        {
            onOff = true;
        }
    }
}
