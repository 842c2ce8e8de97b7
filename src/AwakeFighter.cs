/*
 * Flies an object toward a fixed point and knocks down tapped "Fig"-tagged objects. Start plays
 * the flight clip once and schedules PlayAttackAu. That method switches the source to a quiet,
 * looping attack clip after 3.5 seconds. Update first handles a tap or the arrival check, then
 * moves the object. Last, it spins the most recently tapped target until it falls out of view. The
 * hit field and isRotate flag carry that target between frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwakeFighter : MonoBehaviour
{
    private float dis;

    private AudioSource mAudioSource;

    public AudioClip Fly_Clip;
    public AudioClip Attack_Clip;
    public AudioClip Fall_Clip;

    Ray ray;
    RaycastHit hit;

    Vector3 movePoint;

    bool isRotate;

    int index;

    // Use this for initialization
    void Start()
    {
        mAudioSource = transform.gameObject.transform.GetComponent<AudioSource>();
        mAudioSource.clip = Fly_Clip;
        mAudioSource.volume = 1f;
        mAudioSource.pitch = 1.0f;
        mAudioSource.loop = false;
        mAudioSource.Play();

        movePoint = new Vector3(5, 5, -15);

        Invoke("PlayAttackAu", 3.5f);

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

                RaycastHit tapped;
                if (Physics.Raycast(ray, out tapped))
                {
                    // A tapped target gets gravity, drag 1.2 and an upward impulse of 10, so it
                    // hops before falling. It plays the Fall clip on its own AudioSource, not on
                    // this one.
                    if (tapped.collider.tag == "Fig")
                    {
                        hit = tapped;
                        hit.transform.GetComponent<Rigidbody>().useGravity = true;
                        hit.transform.GetComponent<Rigidbody>().drag = 1.2f;
                        hit.transform.GetComponent<Rigidbody>().AddForce(Vector3.up * 10f, ForceMode.Impulse);

                        hit.transform.gameObject.transform.GetComponent<AudioSource>().clip = Fall_Clip;
                        hit.transform.gameObject.transform.GetComponent<AudioSource>().pitch = 1f;
                        hit.transform.gameObject.transform.GetComponent<AudioSource>().volume = 1;
                        hit.transform.gameObject.transform.GetComponent<AudioSource>().Play();

                        isRotate = true;
                        index++;
                        // Counts taps on "Fig" targets. Every third one stops this object's
                        // looping audio and resets the count, so taps 3 and 6 both stop it.
                        if (index == 3)
                        {
                            mAudioSource.Stop();
                            index = 0;
                        }
                    }
                    else
                    {
                        Debug.Log("没有实例化");
                    }
                }
            }
        }
        else
        {
            // Runs only on frames without a press. Once within 1 unit, movePoint is replaced by
            // the current position, so the object stays where it is from then on.
            if ((dis = Vector3.Distance(this.gameObject.transform.position, movePoint)) < 1f)
            {
                movePoint = this.gameObject.transform.position;
            }
        }


        // The step of 2 is not scaled by Time.deltaTime. The object moves up to 2 units per frame,
        // however long the frame takes.
        transform.position = Vector3.MoveTowards(transform.position, movePoint, 2f);

        // hit holds the latest tapped "Fig"; a tap that misses or hits anything else leaves it. The
        // object it names turns 10 degrees per frame until it drops below y = -30.
        if (isRotate && hit.transform.gameObject != null)
        {
            hit.transform.Rotate(new Vector3(10, 0, 0));

            if (hit.transform.position.y < -30)
            {
                Destroy(hit.transform.gameObject);
                isRotate = false;
            }
        }



    }

    void PlayAttackAu()
    {
        mAudioSource.clip = Attack_Clip;
        mAudioSource.volume = 0.1f;
        mAudioSource.pitch = 0.5f;
        mAudioSource.loop = true;
        mAudioSource.Play();
    }


}
