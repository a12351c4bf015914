/*
 * Animator state behaviour that shows the second child of the enemy's muzzleFlash while the state
 * plays, then hides it and calls EnemyBehavior.StopAnim on exit. The animator's object must carry
 * an EnemyBehavior whose muzzleFlash has at least two children.
 */
using UnityEngine;

public class Laser : StateMachineBehaviour
{

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        animator.gameObject.GetComponent<EnemyBehavior>().muzzleFlash.transform.GetChild(1).gameObject.SetActive(true);

		if (animator.gameObject.GetComponent<EnemyBehavior> ().weapons == EnemyBehavior.Weapon.Sniper) {
			animator.gameObject.GetComponent<EnemyBehavior> ().muzzleFlash.transform.GetChild (1).gameObject.SetActive (true);
		}

    }

   
    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<EnemyBehavior>().muzzleFlash.transform.GetChild(1).gameObject.SetActive(false);
        animator.gameObject.GetComponent<EnemyBehavior>().StopAnim();

    }

   
}
