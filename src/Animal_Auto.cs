/*
 * Walks an animal along a chain of PathNode objects that starts at the scene object "P_01". While
 * Move_Bl is true, each frame it turns toward the current node and steps forward. It moves on to
 * P_Next within 2 units and destroys itself at the end of the chain. The public is* methods set
 * Animator triggers and switch Move_Bl either at once or after a 1.5-second coroutine delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animal_Auto : MonoBehaviour
{
    public PathNode m_currentNode;
    public float speed = 5.0f;
    public Animal_Auto inst;

    public Animator V_Ani;
    public bool Move_Bl = true;

    // Use this for initialization
    void Start()
    {
        inst = this;
        // If no object named "P_01" exists, this throws; any node set in the inspector is
        // replaced.
        m_currentNode = GameObject.Find("P_01").GetComponent<PathNode>();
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
        gameObject.GetComponent<AudioSource>().pitch = 1.5f;
        gameObject.GetComponent<AudioSource>().volume = 2.0f;
        gameObject.GetComponent<AudioSource>().Play();
    }

    public void isEating()
    {
        V_Ani.SetTrigger("Eating");
        // The trigger fires at once, but movement continues for 1.5 seconds before stopping.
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
        //获取旋转前的角度
        float a = transform.eulerAngles.y;
        //看向目标
        transform.LookAt(m_currentNode.transform);
        //获取旋转后的角度
        Vector3 b_v = transform.eulerAngles;
        // Only the yaw from LookAt is kept, and the heading moves from a toward b by at most 20
        // degrees per second along the shorter arc: a=350 and b=10 turns through 0.
        float b = b_v.y;
        //设置匀速转过去
        float c = Mathf.MoveTowardsAngle(a, b, 20.0f * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, c, 0);
    }

    public void MoveTo()
    {
        //获取坐标
        Vector3 currentPos = transform.position;
        //获取目标点坐标
        Vector3 targetPos = m_currentNode.transform.position;
        //使用x,z坐标计算距离
        float dis = Vector2.Distance(new Vector2(currentPos.x, currentPos.z), new Vector2(targetPos.x, targetPos.z));
        //如果距离小于2则切换节点
        if (dis < 2.0f)
        {
            if (m_currentNode.P_Next == null)
            {
                // Destruction takes effect at the end of the frame, so the Translate below still
                // runs once.
                Destroy(gameObject);
            }
            else
            {
                m_currentNode = m_currentNode.P_Next;
            }
        }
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
