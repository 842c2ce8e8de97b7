/*
 * Moves a creature along a chain of PathNode objects and runs a fixed, timed behavior script.
 * Start finds the node named "P_01" as the first target and schedules the timed calls. They are
 * bark at 3.8 s, move at 4.5 s, eat at 6.8 s and move again at 12.8 s. These calls toggle Move_Bl
 * and set Animator triggers. Update turns and moves the creature only while Move_Bl is true. The
 * eat and second-move steps switch Move_Bl 1.5 seconds after their trigger, at 8.3 s and 14.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Din_Auto : MonoBehaviour
{
    public float speed = 20;

    public PathNode m_currentNode;

    public Din_Auto inst;

    public bool Move_Bl = true;

    public Animator V_Ani;

    public AudioClip Smell_Clip;

    // Use this for initialization
    void Start()
    {
        inst = this;

        m_currentNode = GameObject.Find("P_01").GetComponent<PathNode>();

        Invoke("isBarking", 3.8f);

        Invoke("isMoving", 4.5f);

        Invoke("isEating", 6.8f);

        Invoke("isMovingNext", 12.8f);

        V_Ani = this.gameObject.GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Move_Bl)
        {
            RotateTo();

            MoveTo();
        }


    }
    public void isBarking()
    {
        Move_Bl = false;

        V_Ani.SetTrigger("Barking");
    }
    public void isAttacking()
    {
        Move_Bl = false;

        V_Ani.SetTrigger("Attacking");
    }

    public void isSmelling()
    {
        Move_Bl = false;

        V_Ani.SetTrigger("Smelling");

        gameObject.GetComponent<AudioSource>().clip = Smell_Clip;
        gameObject.GetComponent<AudioSource>().pitch = 1.5f;
        gameObject.GetComponent<AudioSource>().volume = 2.0f;
        gameObject.GetComponent<AudioSource>().Play();
    }

    public void isEating()
    {
        V_Ani.SetTrigger("Eating");

        StartCoroutine("isEat");
    }
    public void isMoving()
    {
        Move_Bl = true;

        V_Ani.SetTrigger("Moving");

    }
    public void isMovingNext()
    {
        V_Ani.SetTrigger("Moving");

        StartCoroutine("isMove");

    }

    public void RotateTo()
    {
        // LookAt is used only to read the yaw toward the node. The rotation is overwritten in the
        // same frame. MoveTowardsAngle caps turning at 20 degrees per second, about 0.33 degrees
        // per frame at 60 frames per second. Pitch and roll are forced to 0.
        var a1 = transform.eulerAngles.y;
        this.transform.LookAt(m_currentNode.transform);

        var a2 = transform.eulerAngles.y;
        var a3 = Mathf.MoveTowardsAngle(a1, a2, 20f * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, a3, 0);
    }

    public void MoveTo()
    {
        Vector3 currentPos = transform.position;
        Vector3 targetPos = m_currentNode.transform.position;
        // Distance is measured in the XZ plane only, so height differences do not block arrival.
        // Within 2 units the target advances to P_Next. With no next node, the creature is
        // destroyed.
        var dis = Vector2.Distance(new Vector2(currentPos.x, currentPos.z), new Vector2(targetPos.x, targetPos.z));

        if (dis < 2)
        {

            if (m_currentNode.P_Next == null)
            {

                Destroy(gameObject);
            }
            else
            {
                m_currentNode = m_currentNode.P_Next;
            }
        }

        // Movement is along the creature's own forward axis, not straight at the node. The path it
        // follows depends on RotateTo having turned it far enough.
        transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
    }

    IEnumerator isEat()
    {
        yield return new WaitForSeconds(1.5f);

        Move_Bl = false;

    }

    IEnumerator isMove()
    {
        yield return new WaitForSeconds(1.5f);

        Move_Bl = true;

    }

}
