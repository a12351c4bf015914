/*
 * Moves and turns the player's Rigidbody from the input values held in StatesManager, and eases a
 * health bar down toward PlayerHealth. Each FixedUpdate picks a friction material, builds flat
 * camera-relative directions from InputManager.camTrans, then passes them to HandleMovement for
 * force and HandleRotation for turning. InputManager.Start has to have set camTrans before this
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    InputManager ih;
    StatesManager states;
    Rigidbody rb;

    Vector3 lookPosition;
    Vector3 storeDirection;
    public Image health;
    public float PlayerHealth;
    public float runSpeed;
    public float walkSpeed;
    public float aimSpeed;
    public float speedMultiplier;

    public float rotateSpeed;
    public float turnSpeed;

    float horizontal;
    float vertical;
    Vector3 lookDirection;
    PhysicMaterial zFriction;
    PhysicMaterial mFriction;
    Collider col;

    void Start()
    {
        ih = GetComponent<InputManager>();
        rb = GetComponent<Rigidbody>();
        states = GetComponent<StatesManager>();
        col = GetComponent<Collider>();

        zFriction = new PhysicMaterial();
        zFriction.dynamicFriction = 0;
        zFriction.staticFriction = 0;

        mFriction = new PhysicMaterial();
        mFriction.dynamicFriction = 1;
        mFriction.staticFriction = 1;
    }
    void Update()
    {

        // Eases the bar only downward, toward PlayerHealth on a 0–100 scale: a health of 75 gives
        // a target fill of 0.75. A bar already below the target is left as it is.
        if (health.fillAmount >= PlayerHealth / 100)
            health.fillAmount = Mathf.Lerp(health.fillAmount, (PlayerHealth / 100), Time.deltaTime * 2);

    }
    void FixedUpdate()
    {
        lookPosition = states.lookPosition;
        lookDirection = lookPosition - transform.position;
        horizontal = states.horizontal;
        vertical = states.vertical;

        var onGround = states.onGround;

        // Zero friction while moving or airborne keeps the collider from dragging on surfaces;
        // full friction at rest stops the body from sliding.
        if (horizontal != 0 || vertical != 0 || !onGround)
        {
            col.material = zFriction;
        }
        else
        {
            col.material = mFriction;
        }


        var v = ih.camTrans.forward * vertical;
        var h = ih.camTrans.right * horizontal;

        // Flattening keeps a tilted camera from pushing the body into or off the ground;
        // normalizing later restores full speed.
        v.y = 0;
        h.y = 0;

        HandleMovement(h, v, onGround);
        HandleRotation(h, v, onGround);

        if (onGround)
        {
            // High drag on the ground stops the body soon after force stops; no drag in the air.
            rb.drag = 4;
        }
        else
        {
            rb.drag = 0;
        }
    }

    void HandleMovement(Vector3 h, Vector3 v, bool onGround)
    {
        if (onGround)
        {
            // Normalizing keeps diagonal input from being faster, and zero input normalizes to
            // zero, so no force is added.
            rb.AddForce(((v + h).normalized) * speed());

        }

    }

    void HandleRotation(Vector3 h, Vector3 v, bool onGround)
    {
        if (states.aiming)
        {
            // While aiming, the body faces the look point on the horizontal plane only.
            lookDirection.y = 0;
            var rotation = Quaternion.LookRotation(lookDirection);
            transform.rotation = Quaternion.Slerp(rb.rotation, rotation, Time.deltaTime * rotateSpeed);
        }
        else
        {
            // storeDirection minus position is just h + v, the flat input direction.
            storeDirection = transform.position + h + v;
            var rightDir = storeDirection - transform.position;

            rightDir.y = 0;
            if (horizontal != 0 || vertical != 0)
            {
                float angle = Vector3.Angle(transform.forward, rightDir);
                // The angle checks skip the Slerp once the body already faces the input direction.
                if (angle != 0)
                {
                    float turnAngle = Quaternion.Angle(transform.rotation, Quaternion.LookRotation(rightDir));
                    if (turnAngle != 0)
                        rb.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(rightDir.normalized), turnSpeed * Time.deltaTime);
                }
            }

        }
    }

    /// <summary>
    /// Priority is aiming, then walking or reloading, then running, and the result is scaled by
    /// speedMultiplier; aimSpeed 2 with multiplier 10 gives a force of 20.
    /// </summary>
    float speed()
    {
        float val = 0;
        if (states.aiming)
        {
            val = aimSpeed;
        }
        else if (states.walk || states.reloading)
        {
            val = walkSpeed;
        }
        else
        {
            val = runSpeed;
        }

        val *= speedMultiplier;
        return val;

    }

}
