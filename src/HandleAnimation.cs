using UnityEngine;

public class HandleAnimation : MonoBehaviour
{
	Animator anim;
	StatesManager states;
	Vector3 lookDirection;

	// Use this for initialization
	void Start()
	{
		states = GetComponent<StatesManager>();
		anim = GetComponent<Animator>();
	}

	void FixedUpdate()
	{
	}

	//setting the reloading animation
	public void StartReloading() 
	{
		// The trigger is skipped while the states manager already reports a reload, so repeated
		// calls do not queue a second reload.
		if (!states.reloading)
		{
			anim.SetTrigger("Reload");
		}
	}
}
