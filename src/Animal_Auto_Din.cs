/*
 * Moves a legacy-Animation dinosaur along the PathNode chain on a fixed timeline. It starts a
 * looping walk sound, and at 5.8 seconds stops moving to play the bellow animation and second
 * sound. At 9.8 seconds it walks again. Move_Bl gates MoveTo, which is all Update does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animal_Auto_Din : MonoBehaviour
{
    public PathNode m_currentNode;
    public float speed = 5.0f;
    public Animal_Auto_Din inst;

    public AudioSource[] m_AudioSource;

    public bool Move_Bl = true;

    // Use this for initialization
    void Start()
    {
        inst = this;
        m_currentNode = GameObject.Find("P_01").GetComponent<PathNode>();
        // Needs at least two sources; pitch 0.5 and looping are applied to element 0 after it has
        // started playing.
        m_AudioSource[0].Play();
        m_AudioSource[0].pitch = 0.5f;
        m_AudioSource[0].loop = true;
        // Invoke looks methods up by name, so renaming either one breaks the timeline; the bellow
        // lasts 9.8 - 5.8 = 4 seconds.
        Invoke("isAllosaurus_IdleBellow", 5.8f);
        Invoke("isAllosaurus_Walk", 9.8f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Move_Bl == true)
        {
            MoveTo();
        }
    }

    public void isAllosaurus_IdleBellow()
    {
        Move_Bl = false;
        gameObject.transform.GetComponent<Animation>().Play("Allosaurus_IdleBellow");
        m_AudioSource[0].Stop();
        m_AudioSource[1].Play();
    }

    public void isAllosaurus_Walk()
    {
        Move_Bl = true;
        gameObject.transform.GetComponent<Animation>().Play("Allosaurus_Walk");
        m_AudioSource[0].Play();
    }

    public void RotateTo()
    {
        //获取旋转前的角度
        float a = transform.eulerAngles.y;
        //看向目标
        transform.LookAt(m_currentNode.transform);
        //获取旋转后的角度
        Vector3 b_v = -transform.eulerAngles;
        // b is the negated yaw: a LookAt yaw of 30 gives b = -30, which counts as 330.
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
                Destroy(gameObject);
            }
            else
            {
                m_currentNode = m_currentNode.P_Next;
            }
        }

        // The negative Z step moves the object backward relative to its facing.
        transform.Translate(-new Vector3(0, 0, speed * Time.deltaTime));
        Destroy(gameObject, 20.0f);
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
