/*
 * Moves a creature with an Animator along a looping iTween path and plays short reactions to taps
 * and to reaching path points. Start builds the iTween argument table and starts the movement.
 * Update does one of two things. On a press it fires a random trigger when a "Din"-tagged collider
 * is hit. On frames without a press it checks whether the object has reached the first or second
 * path point. Each reaction runs through DelayMove, which pauses the tween, waits, resumes it, and
 * re-arms the arrival checks through the shared isMove flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Anim_Ctrl : MonoBehaviour
{
    private Animator anim;
    private Vector3 clickPosition;
    private float dis;

    private AudioSource mAudioSource;

    public AudioClip Bark_Clip;
    public AudioClip Eat_Clip;
    public AudioClip Smell_Clip;
    public AudioClip Walk_Clip;
    public AudioClip Fall_Clip;
    public AudioClip Attack_Clip;
    public AudioClip Attack1_Clip;
    public AudioClip Surprise_Clip;


    public Transform[] paths;
    private int index;
    private string Anim_Trigger;

    Hashtable args;

    private bool isMove;

    Ray ray;
    RaycastHit hit;

    // Use this for initialization
    void Start()
    {
        anim = transform.gameObject.transform.GetComponent<Animator>();

        clickPosition = new Vector3(0, 0, -20f);

        mAudioSource = transform.gameObject.transform.GetComponent<AudioSource>();

        // The table is built once and handed to iTween.MoveTo. It runs linearly at speed 5 over
        // the paths transforms and loops. Update also reads paths[0] and paths[1], so the array
        // needs at least two entries.
        args = new Hashtable();

        args.Add("path", paths);

        args.Add("easeType", iTween.EaseType.linear);

        args.Add("speed", 5.0f);

        args.Add("loopType", ("loop"));

        args.Add("movetopath", true);

        //一直朝向点，Forward的z轴朝向目标点
        args.Add("orienttopath", true);

        args.Add("position", clickPosition);

        iTween.MoveTo(this.gameObject, args);

        isMove = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // Taps that land on a UI element, tested with the first touch's finger id (the mouse's,
            // -1, when there is no touch), are ignored.
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
            {
                //从主摄像机（都好要有MainCamera标记）发出一条射线
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                Physics.Raycast(ray, out hit);

                // Physics.Raycast's return value is ignored. A miss leaves hit at its default, so
                // the null collider check is what filters it out.
                if (hit.collider != null && hit.collider.tag == "Din")
                {
                    // Random.Range with int arguments excludes the upper bound, so index runs from
                    // 0 to 5 and default is never reached. Cases 3, 4 and 5 all choose HitT,
                    // giving it a 3-in-6 chance against 1-in-6 for each other trigger.
                    index = Random.Range(0, 6);
                    // Each case pairs its trigger with how long the path tween stays paused, from
                    // 1.0 seconds for AttackT up to 5.1 seconds for HitT.
                    switch (index)
                    {
                        case 0:
                            Anim_Trigger = "JumpT";
                            StartCoroutine(DelayMove(1.17f));
                            break;
                        case 1:
                            Anim_Trigger = "AttackT";
                            StartCoroutine(DelayMove(1.0f));
                            break;
                        case 2:
                            Anim_Trigger = "JumpAttackT";
                            StartCoroutine(DelayMove(2.4f));
                            break;
                        case 3:
                            Anim_Trigger = "HitT";
                            StartCoroutine(DelayMove(5.1f));
                            break;
                        case 4:
                            Anim_Trigger = "HitT";
                            StartCoroutine(DelayMove(5.1f));
                            break;
                        case 5:
                            Anim_Trigger = "HitT";
                            StartCoroutine(DelayMove(5.1f));
                            break;
                        default:
                            break;

                    }

                    anim.SetTrigger(Anim_Trigger);
                }
                else
                {
                    Debug.Log("没有实例化");
                }
            }
        }
        else
        {
            // This check runs only on frames without a press. Setting isMove false stops the point
            // from firing again while the object sits on it. DelayMove re-arms it after the delay
            // plus two seconds, giving the resumed tween time to carry the object past the 0.1
            // radius.
            if ((dis = Vector3.Distance(this.gameObject.transform.position, paths[0].position)) < 0.1f && isMove)
            {
                isMove = false;

                anim.SetTrigger("SmellT");
                StartCoroutine(DelayMove(8.8f));
            }

            else if ((dis = Vector3.Distance(this.gameObject.transform.position, paths[1].position)) < 0.1f && isMove)
            {
                isMove = false;

                anim.SetTrigger("BarkT");

                StartCoroutine(DelayMove(1.0f));
            }
        }
    }

    /// <summary>
    /// Tap reactions do not check isMove, so a tap during a pause starts a second DelayMove.
    /// Whichever coroutine resumes first restarts the tween. isMove returns to true delayTime + 2
    /// seconds after the call, for example 8.8 + 2 = 10.8 seconds for the smell stop.
    /// </summary>
    IEnumerator DelayMove(float delayTime)
    {
        if (gameObject != null)
        {
            iTween.Pause(this.gameObject);
            yield return new WaitForSeconds(delayTime);
            iTween.Resume(this.gameObject);
            yield return new WaitForSeconds(2f);

            isMove = true;
        }
    }


    /// <summary>
    /// Every Au_ method swaps the clip on the one shared AudioSource and sets pitch before calling
    /// Play, so each call cuts off the clip already playing. Volume is never changed here.
    /// </summary>
    public void Au_Walk()
    {
        mAudioSource.clip = Walk_Clip;
        mAudioSource.pitch = 0.5f;
        mAudioSource.Play();

    }
    public void Au_Bark()
    {
        mAudioSource.clip = Bark_Clip;
        mAudioSource.pitch = 2f;
        mAudioSource.Play();
    }

    public void Au_Eat()
    {
        mAudioSource.clip = Eat_Clip;
        mAudioSource.pitch = 1.0f;
        mAudioSource.Play();

    }
    public void Au_Smell()
    {
        mAudioSource.clip = Smell_Clip;
        mAudioSource.pitch = 1.0f;
        mAudioSource.Play();
    }

    public void Au_Attack()
    {
        mAudioSource.clip = Attack_Clip;
        mAudioSource.pitch = 1.0f;
        mAudioSource.Play();
    }

    public void Au_Attack1()
    {
        mAudioSource.clip = Attack1_Clip;
        mAudioSource.pitch = 0.8f;
        mAudioSource.Play();
    }

    public void Au_Fall()
    {
        mAudioSource.clip = Fall_Clip;
        mAudioSource.pitch = 1f;
        mAudioSource.Play();
    }

    public void Au_Surprise()
    {
        mAudioSource.clip = Surprise_Clip;
        mAudioSource.pitch = 0.8f;
        mAudioSource.Play();
    }

    /// <summary>
    /// Stopping while a DelayMove sits between Pause and Resume leaves the tween paused and isMove
    /// false. Neither movement nor the arrival checks then come back on their own.
    /// </summary>
    public void StopAllAnimCoroutines()
    {
        StopAllCoroutines();
    }

}
