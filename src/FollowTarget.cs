/*
 * Base for components that chase a Transform: subclasses supply Follow, and this class picks and
 * keeps the target. With autoTargetPlayer on, Start and each FixedUpdate fall back to the object
 * tagged Player when the target is missing or inactive, and Follow runs only while the target has
 * a non-kinematic Rigidbody.
 */
using UnityEngine;

public abstract class FollowTarget : MonoBehaviour {

    [SerializeField]
    public Transform target;
    [SerializeField]
    private bool autoTargetPlayer = true;

    protected abstract void Follow(float deltaTime);


    protected virtual void Start() {
        if (autoTargetPlayer) {
            FindTargetPlayer();
        }
    }

    private void FixedUpdate() {
        if (autoTargetPlayer) {
            if (target == null || !target.gameObject.activeSelf) {
                // Cleared first because FindTargetPlayer only searches when target is null, so an
                // inactive target would otherwise be kept.
                target = null;
                FindTargetPlayer();
            }
        }

        if (target != null && target.GetComponent<Rigidbody>() != null && !target.GetComponent<Rigidbody>().isKinematic) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            Follow(Time.deltaTime);
        }
    }

    public void FindTargetPlayer() {
        // don't override a specified target
        if (target == null) {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player) {
                SetTarget(player.transform);
            }
        }
    }

    public virtual void SetTarget(Transform newTransform) {
        target = newTransform;
    }

    public Transform Target {
        get { return target; }
    }
}
