/*
 * Animator state behaviour that, on entering its state, has the scene's GamePlayScript show the
 * fail panel two seconds later.
 */
using UnityEngine;

public class Panelsmanager : StateMachineBehaviour
{

	public bool isComplete;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

		GamePlayScript.Instance.InvokeFail ();
        
    }
}
