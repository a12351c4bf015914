/*
 * Animator state behaviour that, on entering its state, rolls 0 to 4 and on a 3, one chance in
 * five, spawns ExplosiveGenerator at the Player-tagged object and sets the ThrowGrenade trigger.
 * In mode 1 the player's animator must also have isHiding set; in other modes the spawn sits 0.5
 * units lower. Leaving the state calls EnemyBehavior.StopAnim.
 */
using UnityEngine;
using UnityEngine.AI;

public class GrenadeLauncher : StateMachineBehaviour
{

    public GameObject ExplosiveGenerator; //explosive
 
    int roll;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
         
        roll = Random.Range(0, 5);

		if (Level_Selection.currentMode == 1) {
			if (roll == 3 && GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().GetBool("isHiding")) {
				Instantiate (ExplosiveGenerator, GameObject.FindGameObjectWithTag ("Player").transform.position,	Quaternion.identity);
				animator.SetTrigger ("ThrowGrenade");
			}

		}
		else
		{

			if (roll == 3 ) {
				Instantiate (ExplosiveGenerator,GameObject.FindGameObjectWithTag ("Player").transform.position+new Vector3(0,-0.5f,0),	Quaternion.identity);
				animator.SetTrigger ("ThrowGrenade");
			}

		}
        
    }

    
    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<EnemyBehavior>().StopAnim();
    }

   
}
