/*
 * While its animator state runs, sets the shock trigger each frame once
 * EnemyBehavior.IsPlayerFiring is true.
 */
using UnityEngine;

public class Humanscare: StateMachineBehaviour
{

    override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (EnemyBehavior.IsPlayerFiring) {
            animator.SetTrigger ("shock");
        }

    }

}
