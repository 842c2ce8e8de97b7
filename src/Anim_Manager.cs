/*
 * Drives a keyboard-controlled animal each frame from input axes and keys, firing Animator
 * triggers and moving or turning the object. Translation and barking run only while layer 0 is in
 * the "Blend Tree" state, so they pause while a triggered animation plays. The FW and LR blend
 * values are set every frame either way.
 */
using UnityEngine;

public class Anim_Manager : MonoBehaviour
{
    public Animator V_Ani;
    public GameObject V_Obj;

    float translationFB;
    float translationRL;

    public AudioClip Smell_Clip;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Eat(); Smell();

        if (V_Ani.GetCurrentAnimatorStateInfo(0).IsName("Blend Tree"))
        {
            Bark();
        }

        if (V_Ani.GetCurrentAnimatorStateInfo(0).IsName("Blend Tree"))
        {
            Translate_Ctrl();
        }

        Move_Anim();

        Ro_Left();
        Ro_Right();
    }

    void Translate_Ctrl()
    {
        // Axis values lie in [-1, 1] and are not scaled by Time.deltaTime, so full forward moves
        // 0.08 units each frame.
        translationFB = Input.GetAxis("Vertical") * 0.08f;
        translationRL = Input.GetAxis("Horizontal") * 0.08f;

        V_Obj.transform.Translate(translationRL, 0, translationFB);
    }

    void Move_Anim()
    {
        V_Ani.SetFloat("FW", Input.GetAxis("Vertical"));
        V_Ani.SetFloat("LR", Input.GetAxis("Horizontal"));
    }

    void Eat()
    {
        // Both must hold in the same frame: C is held down and Fire1 is pressed this frame.
        if (Input.GetKey(KeyCode.C) && Input.GetButtonDown("Fire1"))
        {
            V_Ani.SetTrigger("Eat");
        }
    }

    void Smell()
    {
        if (Input.GetKey(KeyCode.X) && Input.GetButtonDown("Jump"))
        {
            V_Ani.SetTrigger("Smell");
            gameObject.GetComponent<AudioSource>().clip = Smell_Clip;
            gameObject.GetComponent<AudioSource>().pitch = 1.5f;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }

    void Bark()
    {
        if (Input.GetKey(KeyCode.R))
        {
            V_Ani.SetTrigger("Bark");
        }
    }

    void Ro_Left()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            // Turns about world Y at 25 degrees per second, about 0.42 degrees per frame at 60
            // fps; holding Q and E together cancels out.
            transform.Rotate(0, -25 * Time.deltaTime, 0, Space.World);
        }
    }

    void Ro_Right()
    {
        if (Input.GetKey(KeyCode.E))
        {
            transform.Rotate(0, 25 * Time.deltaTime, 0, Space.World);
        }
    }
}
