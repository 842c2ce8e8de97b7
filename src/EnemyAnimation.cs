/*
 * Drives an enemy's Animator from two flags: the static TowerController.isDamage and this enemy's
 * EnemyController.isAttack.
 */
using UnityEngine;

public class EnemyAnimation : MonoBehaviour {

    private Animator anim;
    private EnemyController enemyController;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        enemyController = GetComponent<EnemyController>();
        
	}
	
	// Update is called once per frame
	void Update () {

        // While the tower is undamaged and the enemy is not attacking, no parameter is changed, so
        // the Animator keeps its current state.
        if (!TowerController.isDamage)
        {
            if (enemyController.isAttack)
            {
                anim.SetBool("Attack", true);
                anim.SetBool("Walk", false);
                anim.SetBool("Idle", false);

            }
        }
        else if(TowerController.isDamage)
        {
            anim.SetBool("Attack", false);
            anim.SetBool("Walk", false);
            anim.SetBool("Idle", true);
        }
      
        
	}
}
