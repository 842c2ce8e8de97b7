/*
 * Moves an enemy toward its assigned tower until it is within 120 units, then stops it and marks
 * it as attacking; all movement pauses while TowerController.isDamage is set. Each bullet hit
 * arriving through the trigger subtracts the shared Bullet.bulletDamage from its life and updates
 * a fill-based health bar, and the enemy is destroyed when its life reaches zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour {

    public GameObject towerPrefab;
    public float enemyLife = 80f;
    private float speed = 120f;
    public static float damage = 2f;
    private float distance;
    public bool isAttack;
    private Canvas canvas;
    private Image blood;
    public AudioClip Kan_Clip;//敌人音效声音
    // Use this for initialization
    void Start () {
        isAttack = false;
        canvas = GetComponentInChildren<Canvas>();
        // The health bar is the first Image found under the first child Canvas.
        blood = canvas.GetComponentInChildren<Image>();
       
    }
	
	// Update is called once per frame
	void Update () {
        if (!TowerController.isDamage)
        {
            // speed is in units per second, scaled by frame time; once it is set to 0 below, this
            // class does not restore it.
            this.transform.position = Vector3.MoveTowards(this.transform.position, towerPrefab.transform.position, speed * Time.deltaTime);
            

            distance = Vector3.Distance(this.transform.position, towerPrefab.transform.position);

            if (distance <= 120f)
            {
                speed = 0f;
                isAttack = true;
            }
        }
        
    }


    private void OnTriggerEnter(Collider collider)
    {
        
        try
        {
            //当敌人触碰到子弹
            if (collider.gameObject.tag != null)
            {
                if (collider.gameObject.tag == "bullet")
                {
                    Debug.Log("敌人被攻击了");
                    enemyLife -= Bullet.bulletDamage;
                    Debug.Log("敌人生命值：" + enemyLife);
                    // Full life is taken as 80, so with 10 damage a first hit leaves 70 and a fill
                    // of 0.875, and the eighth hit destroys the enemy.
                    blood.fillAmount = enemyLife / 80f;//血条操作
                    if (enemyLife <= 0f)
                    {
                        Destroy(this.gameObject);
                        Debug.Log("敌人消灭了！");
                    }
                }
            }
        }  
        catch (System.Exception)
        {
            throw;
        }
       
        
        
      
    }

    public void Au_Kan()
    {
        //播放声音
        this.gameObject.GetComponent<AudioSource>().clip = Kan_Clip;
        this.gameObject.GetComponent<AudioSource>().pitch = 1;//声音高低，0-1
        this.gameObject.GetComponent<AudioSource>().volume = 1;//设置音量0-1
        this.gameObject.GetComponent<AudioSource>().Play();
    }

}
