using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// Runs a tower with 100 health, shown as an image fill. Each left click spawns a bullet prefab as
/// a child of the tower. Each trigger contact with a "weapon"-tagged collider subtracts
/// EnemyController.damage. At zero or below, the tower is destroyed and the static isDamage flag is
/// set for other code to read.
/// </summary>
public class TowerController : MonoBehaviour {
    // 防御塔血量 满分是100  归零之后防御塔消失
    Canvas canvas; // 血量画布
    public static bool isDamage = false; //防御塔是否被敌人灭了 

    private float towerLife = 100; // 防御塔生命
    private Image blood; // 血量图片

    // 子弹预设体
    public GameObject bulletPrefab;
    void Start() {
        canvas = GetComponentInChildren<Canvas>();
        blood = canvas.GetComponentInChildren<Image>();
    }

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            CreateBullet();
        }
    }
    private void OnTriggerEnter(Collider collider) {
        try {
            // 防御塔被攻击，血量逐渐变少
            if (collider.gameObject.tag == "weapon") {
                towerLife -= EnemyController.damage;
                Debug.Log(towerLife);
                // The fill is life divided by 100, so a 10-damage hit from full leaves 90 and a
                // fill of 0.9.
                blood.fillAmount = towerLife / 100;
                if (towerLife <= 0) {
                    Destroy(gameObject);
                    isDamage = true;
                }
            }
        } catch (Exception) {

            throw;
        }
    }

    // 创建子弹
    void CreateBullet() {
        GameObject bullet = Instantiate(bulletPrefab);
        bullet.transform.parent = transform;
        // The bullet starts 200 units above the tower in world space.
        bullet.transform.position = transform.position + new Vector3(0, 200, 0);
        bullet.GetComponent<Bullet>().tower = gameObject; // 子弹以场景中的这座塔为准，而不是预制体
    }
}
