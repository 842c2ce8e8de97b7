/*
 * Spawns a tower under this object at start, then one enemy immediately and another every timeGo
 * seconds, each from a random prefab at a random spawn point and aimed at the tower. Spawning
 * pauses while TowerController.isDamage is set. OnTrackingLost stops spawning and removes the
 * tower and all child enemies at once.
 */
using UnityEngine;

public class LoggerManager : MonoBehaviour {

   public GameObject[] enemyPrefab;
    public GameObject towerPrefab;
    public Transform[] enemyPoint;
    public float timeGo = 3f;
    private float startTime;
    private bool isFoundEnemy;

    private void Start()
    {
        // Clears the static damage flag left from an earlier run, since static fields keep their
        // values across scene loads.
        TowerController.isDamage = false;
        startTime = timeGo;
        isFoundEnemy = false;
        // The tower must exist before the first enemy, which looks it up among this object's
        // children.
        OnTrackingFound();
        OnTrackingEnemyFound();
    }

    private void Update()
    {
        if (!TowerController.isDamage)
        {
            timeGo -= Time.deltaTime;
            if (timeGo <= 0f && isFoundEnemy)
            {
                OnTrackingEnemyFound();
                // Resets to the full interval, dropping any overshoot; with 3 seconds, the next
                // enemy comes about 3 seconds after this one.
                timeGo = startTime;
            }
        }
    }
    private void OnTrackingFound()
    {
        GameObject tower = Instantiate(towerPrefab);
        tower.transform.parent = this.transform;
        tower.transform.position = this.transform.position;
        
    }
    private void OnTrackingEnemyFound()
    {
        isFoundEnemy = true;
        GameObject enemy = Instantiate(enemyPrefab[Random.Range(0, enemyPrefab.Length)]);
        enemy.transform.parent = this.transform;
        // The integer Random.Range excludes its maximum, so every spawn point index can be picked.
        int t_Num = Random.Range(0, enemyPoint.Length);
        enemy.transform.position = enemyPoint[t_Num].position;
        //敌人朝向并走向场景中的防御塔，而不是预制体
        GameObject tower = GetComponentInChildren<TowerController>().gameObject;
        enemy.transform.LookAt(tower.transform);
        enemy.GetComponent<EnemyController>().towerPrefab = tower;
    }

    private void OnTrackingLost()
    {
        isFoundEnemy = false;
       
        //获取防御塔的信息
        TowerController tower = GetComponentInChildren<TowerController>();
        if(tower != null)
        {
            DestroyImmediate(tower.gameObject);
            Resources.UnloadUnusedAssets();
        }
        //该方法为了在没有识别到目标物之前地图中已产生敌人
        EnemyController[] enemyList = GetComponentsInChildren<EnemyController>();
        if(enemyList != null)
        {
            foreach (EnemyController enemyController in enemyList)
            {
                DestroyImmediate(enemyController.gameObject);
                Resources.UnloadUnusedAssets();
            }
        }
        
    }
}
