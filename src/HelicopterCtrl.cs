/*
 * Drives a helicopter that drifts along its local -x axis, fires four shots from its child
 * Object001 in its first seconds, and destroys itself after 15 seconds. Clicking it ends the
 * attack: gravity pulls it down, fired shots are detached, the crash sound plays and it tumbles
 * briefly. AttackTarget and the click handler share AllShot, and the click stops all coroutines,
 * so a crash before 9.5 seconds cuts off the timed shot cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class HelicopterCtrl : MonoBehaviour
{
    AudioSource mAudioSource;
    public AudioClip flyClip;
    public AudioClip crashedClip;
    public float speed = 1;
    public GameObject shot_prefab;
    private GameObject go;
    private Ray ray;
    private RaycastHit hit;
    private Vector3 dir;
    private bool isRotate;
    private float eulerAngles;
    /// <summary>
    /// Shots spawned by AttackTarget, kept so a crash can detach them and the attack's end can
    /// destroy them; entries may already be destroyed, hence the null check below.
    /// </summary>
    private List<GameObject> AllShot = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        mAudioSource = gameObject.transform.GetComponent<AudioSource>();
        StartCoroutine("AttackTarget");
        Destroy(gameObject, 15f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));

        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The identity check matters when several helicopters run this Update: only the one
            // actually hit reacts.
            if (Physics.Raycast(ray, out hit) && hit.transform.tag == "heli" && hit.transform == transform)
            {
                hit.transform.GetComponent<Rigidbody>().useGravity = true;
                hit.transform.GetComponent<Rigidbody>().drag = 6.8f;
                hit.transform.GetComponent<Rigidbody>().AddForce(Vector3.up * 0.5f, ForceMode.Impulse);
                isRotate = true;
                if (AllShot.Count > 0)
                {
                    for (int i = 0; i < AllShot.Count; i++)
                    {
                        if (AllShot[i] != null)
                        {
                            // Detaching keeps the shots from falling and spinning with the
                            // crashing helicopter.
                            AllShot[i].transform.parent = null;
                        }
                    }
                }

                // Stops AttackTarget so no more shots spawn; it has to come before DelayRotate
                // starts, or that would be stopped too.
                StopAllCoroutines();
                CrashedTargetClip();
                StartCoroutine("DelayRotate");
                // Up to 1 degree per frame around x, applied until DelayRotate clears isRotate
                // after 1 second.
                eulerAngles = Random.Range(-1f, 1f);
            }
        }
        if (isRotate == true)
        {
            transform.Rotate(new Vector3(eulerAngles, 0, 0));
        }
    }

    IEnumerator DelayRotate()
    {
        yield return new WaitForSeconds(1);
        isRotate = false;
    }

    public void FlyTargetClip()
    {
        mAudioSource.clip = flyClip;
        mAudioSource.pitch = 3;
        mAudioSource.Play();
    }

    public void CrashedTargetClip()
    {
        mAudioSource.clip = crashedClip;
        mAudioSource.pitch = 1;
        // Loop is cleared so the crash sound plays once even if an earlier clip looped.
        mAudioSource.loop = false;
        mAudioSource.Play();
    }

    IEnumerator AttackTarget()
    {
        yield return new WaitForSeconds(1.5f);

        go = Instantiate<GameObject>(shot_prefab);
        // Find with a plain name searches direct children, so parent.parent is this helicopter and
        // each shot starts at its origin.
        go.transform.parent = transform.Find("Object001");
        go.transform.position = go.transform.parent.parent.position;
        go.transform.localEulerAngles = new Vector3(0, -90, 0);
        AllShot.Add(go);

        yield return new WaitForSeconds(1);
        go = Instantiate<GameObject>(shot_prefab);
        go.transform.parent = transform.Find("Object001");
        go.transform.position = go.transform.parent.parent.position;
        go.transform.localEulerAngles = new Vector3(0, -90, 0);
        AllShot.Add(go);


        yield return new WaitForSeconds(1);
        go = Instantiate<GameObject>(shot_prefab);
        go.transform.parent = transform.Find("Object001");
        go.transform.position = go.transform.parent.parent.position;
        go.transform.localEulerAngles = new Vector3(0, -90, 0);
        AllShot.Add(go);

        yield return new WaitForSeconds(1);
        go = Instantiate<GameObject>(shot_prefab);
        go.transform.parent = transform.Find("Object001");
        go.transform.position = go.transform.parent.parent.position;
        go.transform.localEulerAngles = new Vector3(0, -90, 0);
        AllShot.Add(go);


        // Shots land at 1.5, 2.5, 3.5 and 4.5 seconds; this wait puts the cleanup at 9.5 seconds
        // after Start.
        yield return new WaitForSeconds(5);
        for (int i = 0; i < AllShot.Count; i++)
        {
            Destroy(AllShot[i]);
        }
    }
}
