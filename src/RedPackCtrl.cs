/*
 * Turns a red packet into coins through the CoinMannger on the object named GoManager. RaySend
 * does this on a raycast hit on a "Red"-tagged object, and InitCoin does it and then deactivates
 * the packet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RedPackCtrl : MonoBehaviour {



    private Ray ray;

    private RaycastHit hit;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 红包发射射线
    /// </summary>
    void RaySend()
    {
        // GetMouseButton is true on every frame the button is held, not only on the press.
        if (Input.GetMouseButton(0))
        {

            //1.射线发射
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag == "Red")
                {

                    GameObject.Find("GoManager").transform.GetComponent<CoinMannger>().InitCoin();

                    //击中红包后，销毁红包
                    Destroy(this.gameObject);
                }

            }
        }
    }

    //单击红包初始化金币
    public void InitCoin()
    {
        GameObject.Find("GoManager").transform.GetComponent<CoinMannger>().InitCoin();
		transform.gameObject.SetActive(false);
    }










}
