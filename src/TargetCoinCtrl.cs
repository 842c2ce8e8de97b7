using UnityEngine;

public class TargetCoinCtrl : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // The parent's tag serves as the image id, so this object needs a parent, and the scene
        // needs a GoManager.
        GameObject.Find("GoManager").transform.GetComponent<CoinMannger>().FoundTarget(this.gameObject.transform.parent.tag);
    }

    // Update is called once per frame
    void Update()
    {

    }







}
