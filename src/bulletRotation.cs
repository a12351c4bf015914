/*
 * Controls a fired slow-motion bullet. Awake stores the newest instance in the static insctance
 * and caches its spinner child and camera mount. Update spins the spinner and stretches the
 * LineRenderer trail. Hitting a living enemy body kills that enemy and restores normal time.
 * AnimationFunction, which camerSlowMo.stop reaches through insctance, ends the bullet camera and
 * resets time.
 */
using UnityEngine;

public class bulletRotation : MonoBehaviour {

    Rigidbody rigid;
    GameObject bullet;
    Transform Mycamera;
    Transform Orignalcamera;


    Transform MycameraPos;
    Transform MycameraPos2;
    [SerializeField]
    bool isFollowing;
    [SerializeField]
    bool isFollowing2;
    float count;

    public GameObject blood;
    public static bulletRotation insctance;

    void Awake()
    {
        insctance = this;
        isFollowing = true;
        Orignalcamera = GameObject.Find("Holder 2").transform.GetChild(0).transform;
        print(gameObject.name);
        rigid = GetComponent<Rigidbody> ();
        MycameraPos = transform.GetChild(2).transform;
        print(transform.GetChild(0).gameObject.name);
        bullet = transform.GetChild(0).gameObject;

    }
	
	void FixedUpdate () {
	}
	private void Update()
	{
        GetComponent<LineRenderer>().SetPosition(0, new Vector3(0,0,count));
        bullet.transform.eulerAngles += new Vector3(0, 0, 5);
        // The trail point moves 0.075 units per frame, not per second, so at 60 fps it grows about
        // 4.5 units a second.
        count -= 0.075f;
	}
	void OnCollisionEnter (Collision col)
    {
        if (col.gameObject.tag == "EnemyBody")
        {
            HandleShooting.isSlowMoTrue = false;

            if (col.gameObject.tag == "EnemyBody" && col.gameObject.GetComponent<EnemyBehavior>().Health > 0f)
            {

                col.gameObject.GetComponent<EnemyBehavior>().healthCanvas.transform.GetChild(1).GetComponent<Animator>().SetTrigger("ShowHealth");
                // One hit is lethal: health is set to zero, so the death branch below runs and
                // EnemiesRemainig drops by one.
                col.transform.GetComponent<EnemyBehavior>().Health = 0f;

                Instantiate(blood, transform.position, Quaternion.identity);
                if (col.transform.GetComponent<EnemyBehavior>().Health <= 0f)
                {
                    col.transform.GetComponent<Animator>().SetTrigger("Dead");
                    GamePlayScript.EnemiesRemainig -= 1;
                    col.transform.GetComponentInParent<EnemyBehavior>().transform.GetChild(0).gameObject.SetActive(false);
                    Destroy(col.transform.gameObject, 4.5f);

                    if (col.transform.GetComponent<EnemyBehavior>().EnemyState == 2)
                    {
                        col.transform.GetComponent<SWS.splineMove>().Stop();
                    }

                }

                Destroy(this.gameObject);
                DestSlowMotion();
                dest();
            }
        }
    }

    void DestSlowMotion()
    {

        Invoke("dest", 0.25f);
        isFollowing = false;

        // fixedDeltaTime stays at 0.02 × timeScale, which keeps the number of physics steps per
        // real second steady; here the values return to 1 and 0.02.
        Time.timeScale = 1f;
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    void dest()
    {
        Destroy(this.gameObject);
    }

    public void AnimationFunction ()
    {
        isFollowing = false;
        HandleShooting.EndSlowMobullet = true;
        MycameraPos.GetComponent<Animator>().enabled = false;
        MycameraPos.gameObject.SetActive(false);
        print("yup");

        if (Time.timeScale > 1f)
        {
            Time.timeScale = 1f;
        }
        else
        {
            Time.timeScale = 1;
        }
        

    Time.fixedDeltaTime = 0.02f * Time.timeScale;
       
        // Invoke uses scaled time, now 1, so the bullet is removed about 2.25 seconds after this
        // call.
        Invoke ("Delay", 0.25f);
    }

    void Delay()
    {
        Destroy(this.gameObject, 2f);
    }
}
