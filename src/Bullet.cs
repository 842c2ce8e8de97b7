/*
 * Each frame, a bullet finds every EnemyController in the scene, picks the one nearest its tower,
 * and moves toward that enemy while turning the tower to face it. The bullet destroys itself when
 * it reaches that enemy or when no enemy is held. Every bullet's Start resets the static
 * bulletDamage to 10, and EnemyController subtracts that value when a bullet-tagged collider
 * enters its trigger.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

   
    public GameObject tower;
    private EnemyController[] enemys;
    private float distance;
    private EnemyController nearestEnemy;
    private float dis;
    public static float bulletDamage;
	// Use this for initialization
	void Start () {
        bulletDamage = 10f;
	}
	
	// Update is called once per frame
	void Update () {

        // Starting at 500 means only enemies closer than 500 units to the tower can be chosen; if
        // none is, nearestEnemy keeps its value from the previous frame.
        distance = 500f;//敌人距离非常大
        //获取场景中所有敌人
        enemys = FindObjectsOfType<EnemyController>();
        try
        {
            for (int i = 0; i < enemys.Length; i++)//遍历所有敌人
            {
                try
                {
                    if (this.gameObject != null)
                    {
                        // Distance is measured from the tower, not from the bullet, so the target
                        // is the enemy nearest the tower.
                        dis = Vector3.Distance(tower.transform.position, enemys[i].transform.position);//计算每个敌人与当前塔的距离
                    }
                }
                catch (System.Exception)
                {
                    throw;
                }
              
                if (dis < distance)
                {
                    distance = dis;
                    nearestEnemy = enemys[i];//比较最近的敌人
                    Debug.Log("最近敌人");
                }
            }
        }
        catch (System.Exception)
        {
            throw;
        }
        

       //移动和销毁子弹
        if (nearestEnemy != null)
        {
            // Moves up to 5 units per frame, not scaled by frame time; once within 5 units it
            // lands exactly on the enemy, which makes the equality check below true.
            this.transform.position = Vector3.MoveTowards(this.transform.position, nearestEnemy.transform.position, 5f);
            tower.transform.LookAt(nearestEnemy.transform);//塔朝向最近的敌人

            if (this.transform.position == nearestEnemy.transform.position)//减少距离
            {
                Destroy(this.gameObject);
                Debug.Log("子弹销毁");   
                Resources.UnloadUnusedAssets();
            }
        }

        //如果距离为空
        if (nearestEnemy == null)
        {
            Destroy(this.gameObject);
            Resources.UnloadUnusedAssets();
        }
       
	}
}
