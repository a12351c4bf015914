/*
 * Turns particle hits into damage: a Player-tagged object loses 10 health per hit while above zero
 * and plays DeadP at zero; a VehiclePlayer loses 10 unless MiniGun.isShieldAnim is set.
 */
using UnityEngine;

public class ParticleDetection : MonoBehaviour
{
   
    /// <summary>
    /// Held per emitter, not per player, so DeadP fires at most once per emitter.
    /// </summary>
    bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        isDead = false;
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnParticleCollision(GameObject other)
    {
        
        if (other.gameObject.tag == "Player")
        {
            if (other.GetComponent<PlayerMovement>().PlayerHealth > 0)
            {
                other.GetComponent<PlayerMovement>().PlayerHealth -= 10;
            }
            // Checked after subtracting, so a hit taking health from 10 to 0 triggers death
            // immediately.
            if (other.GetComponent<PlayerMovement>().PlayerHealth <= 0)
            {
                if (!isDead)
                {
                    isDead = true;
                    other.GetComponent<Animator>().SetTrigger("DeadP");
                }
            }
           
        }
        if (other.gameObject.tag == "VehiclePlayer")
        {
            if (other.GetComponent<VehiclePlayer>().PlayerHealth > 0 && !MiniGun.isShieldAnim)
            {
                other.GetComponent<VehiclePlayer>().PlayerHealth -= 10;
            }
        }

    }
    
}
