/*
 * Follows the PathNode chain from "P_01" with no pause flag: every frame it turns toward the
 * current node, steps forward and advances along P_Next. Each MoveTo call also schedules its
 * destruction 15 seconds later.
 */
using UnityEngine;

public class Animal_Auto_Butterfly : MonoBehaviour
{
    public PathNode m_currentNode;
    public float speed = 5.0f;
    public Animal_Auto_Butterfly inst;

    // Use this for initialization
    void Start()
    {
        inst = this;
        m_currentNode = GameObject.Find("P_01").GetComponent<PathNode>();
    }

    // Update is called once per frame
    void Update()
    {
        RotateTo();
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
        // Pitch and roll are reset to 0, so it stays level even when a node is higher or lower.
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

        Destroy(gameObject, 15.0f);
    }
}
