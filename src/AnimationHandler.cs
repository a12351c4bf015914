/*
 * Turns the character toward one of three per-level hide points and tracks whether it is hiding.
 * Start turns on the current level's point group and aims at the middle point. FixedUpdate turns
 * toward the indexed point only while isHiding is false. Touching a HidePoint trigger sets hiding,
 * shows the mode's HUD and plays the roll. ButtonAssignment steps the index left or right and
 * clears hiding, and a one-second Invoke of Hiding sets it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationHandler : MonoBehaviour
{
	private Animator anim;

	private Rigidbody rigidBody;

	public GameObject hidePointsParent;

	public List<Transform> HidePoints;

	public List<GameObject> ArrowHidePointsGUI;

	private int HidePointsCount = 0;

	public static bool isHiding = false;

	public float RotationSpeed;

	private Quaternion _lookRotation;

	private Vector3 _direction;

	// Use this for initialization
	void Start()
	{
		anim = GetComponent<Animator>();
		rigidBody = GetComponent<Rigidbody>();
		// Level 1 maps to child 0 of the parent. The chosen child must have at least three
		// children and HidePoints at least three slots, because indices 0 to 2 are overwritten.
		hidePointsParent.transform.GetChild(Level_Selection.currentLevel - 1).gameObject.SetActive(true);

		HidePoints[0] = hidePointsParent.transform.GetChild(Level_Selection.currentLevel - 1).GetChild(0);
		HidePoints[1] = hidePointsParent.transform.GetChild(Level_Selection.currentLevel - 1).GetChild(1);
		HidePoints[2] = hidePointsParent.transform.GetChild(Level_Selection.currentLevel - 1).GetChild(2);
		isHiding = false;
		HidePointsCount = 1;

		Invoke("Hiding", 1);
	}

	void FixedUpdate()
	{
		if (!isHiding)
		{
			// The heading toward the target is recomputed each physics step. Slerp covers a
			// fraction Time.deltaTime * RotationSpeed of the remaining angle, so the turn slows as
			// it closes in.
			_direction = (HidePoints[HidePointsCount].position - transform.position).normalized;
			//create the rotation we need to be in to look at the target
			_lookRotation = Quaternion.LookRotation(_direction);

			//rotate us over time according to speed until we are in the required rotation
			transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * RotationSpeed);
		}

	}

	private void OnTriggerEnter(Collider obj)
	{
		if (obj.tag == "HidePoint")
		{
			GamePlayScript.Instance.HUD[Level_Selection.currentMode - 1].SetActive(true);
			isHiding = true;
			// Keeps the heading and pitch and drops any roll.
			transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0));
			anim.SetTrigger("roll");
			anim.SetBool("isHiding", true);

		}

	}

	public void ButtonAssignment(string btnName)
	{

		if (btnName == "left")
		{
			if (HidePointsCount > 0f)
			{
				GamePlayScript.Instance.HUD[Level_Selection.currentMode - 1].SetActive(false);
				GetComponent<InputManager>().aim(false);
				HidePointsCount--;
				isHiding = false;
				anim.SetBool("isHiding", false);
				anim.SetTrigger("StartRunning");
				Invoke("Hiding", 1);
			}

		}
		else if ((btnName == "right") && (HidePointsCount < 2))
		{
			GamePlayScript.Instance.HUD[Level_Selection.currentMode - 1].SetActive(false);
			HidePointsCount++;
			GetComponent<InputManager>().aim(false);
			isHiding = false;

			anim.SetBool("isHiding", false);
			anim.SetTrigger("StartRunning");
			Invoke("Hiding", 1);
		}
		print(HidePointsCount);
	}
	private void Hiding()
	{
		isHiding = true;
	}
}
