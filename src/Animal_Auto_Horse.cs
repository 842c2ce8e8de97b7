/*
 * Moves a horse forward along the PathNode chain from "P_01", with Update calling only MoveTo. A
 * coroutine started in Start runs once: at 3.1 seconds speed doubles to 10 and the second sound
 * replaces the first, and 3 seconds later speed 5 and the first sound return. MoveTo also
 * schedules destruction 8.5 seconds out on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animal_Auto_Horse : MonoBehaviour
{
    public PathNode m_currentNode;
    public float speed = 5.0f;
    public Animal_Auto_Horse inst;
    public Animator V_Ani;

    public bool Move_Bl = true;

    /// <summary>
    /// Needs at least two sources: index 0 for normal travel and index 1 for the faster stretch.
    /// </summary>
    public AudioSource[] m_AudioSource;

    // Use this for initialization
    void Start()
    {
        inst = this;
        m_currentNode = GameObject.Find("P_01").GetComponent<PathNode>();

        V_Ani = gameObject.GetComponent<Animator>();
        m_AudioSource[0].Play();

        StartCoroutine("PlayAudio");
    }

    // Update is called once per frame
    void Update()
    {
        MoveTo();
    }

    public void RotateTo()
    {
        //获取旋转前的角度
        float a = transform.eulerAngles.y;
        //看向目标
        transform.LookAt(m_currentNode.transform);
        //获取旋转后的角度
        Vector3 b_v = transform.eulerAngles;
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

        transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
        Destroy(gameObject, 8.5f);
    }

    IEnumerator PlayAudio()
    {
        yield return new WaitForSeconds(3.1f);

        // MoveTo reads speed every frame, so the change applies from the next Update.
        speed = 10.0f;

        m_AudioSource[0].Stop();
        m_AudioSource[1].Play();

        yield return new WaitForSeconds(3.0f);

        m_AudioSource[1].Stop();
        m_AudioSource[0].Play();

        // If the path does not end first, travel by 8.5 s is about 3.1×5 + 3×10 + 2.4×5 = 57.5
        // units.
        speed = 5.0f;
    }
}
