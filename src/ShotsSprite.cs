using UnityEngine;

public class ShotsSprite : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Entering this state sets IsVictory, and nothing here ever clears it.
        animator.SetBool("IsVictory", true);
    }
}
