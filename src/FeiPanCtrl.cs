/*
 * Launches a spinning object that shatters when tapped. Start adds a Rigidbody, kicks it upward
 * with an impulse of 50 against drag 6.8, and schedules destruction after 6 seconds, tapped or
 * not. While isRotate is set, Update spins it 5 degrees about z each frame. A tap on this object
 * plays the shatter clip at pitch 3, gives its pieces Rigidbodies and stops the spin.
 */
using UnityEngine;

public class FeiPanCtrl : MonoBehaviour
{
    public AudioClip poSuiClip;

    private AudioSource mAudioSource;

    Ray ray;
    RaycastHit hit;
    Vector3 dir;
    bool isRotate;
    // Use this for initialization
    void Start()
    {
        isRotate = true;
        mAudioSource = transform.gameObject.transform.GetComponent<AudioSource>();
        transform.gameObject.AddComponent<Rigidbody>().AddForce(Vector3.up * 50f, ForceMode.Impulse);
        transform.GetComponent<Rigidbody>().drag = 6.8f;
        Destroy(gameObject, 6f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
            {
                //从主摄像机（都好要有MainCamera标记）发出一条射线
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit))
                {
                    // The transform comparison means each instance reacts only to taps on itself.
                    // RaycastHit.transform reports the Rigidbody's transform when a collider
                    // belongs to one. A tap on a child collider therefore still matches this root
                    // while the children have no Rigidbody of their own.
                    if (hit.transform.tag == "FeiPan" && hit.transform == transform)
                    {
                        mAudioSource.clip = poSuiClip;
                        mAudioSource.pitch = 3.0f;
                        mAudioSource.Play();


                        // GetComponentsInChildren also returns the tapped object's own Transform,
                        // which has its Rigidbody from Start. Each piece without one gets a Rigidbody,
                        // so it falls under gravity.
                        Transform[] pieces = hit.transform.gameObject.GetComponentsInChildren<Transform>();

                        for (int i =0;i<pieces.Length;i++)
                        {
                            if (pieces[i].GetComponent<Rigidbody>() == null)
                                pieces[i].gameObject.AddComponent<Rigidbody>();
                        }

                        isRotate = false;

                    }
                }
            }
        }

        if(isRotate)
        {
            transform.Rotate(new Vector3(0, 0, 5f));
        }

    }



}
