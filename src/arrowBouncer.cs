/*
 * Simulates a lobbed projectile: the ground position moves in a straight line, while a separate
 * height rises and falls under gravity and bounces at zero. Start copies the initial values into
 * running state, FixedUpdate integrates them with a frame-speed-scaled step, and LateUpdate draws
 * the object at the ground position lifted by the height. Bounces can trigger Explode, which
 * damages units in a circle. The object is destroyed after its allowed bounces or when its
 * lifetime runs out.
 */
using UnityEngine;

public class arrowBouncer : MonoBehaviour
{
    public Vector2 initialVelocity;
    public float initialHV;
    public float initialH;

    public unit parent; 

    private float t;
    public Vector2 velocity;
    /// <summary>
    /// h and hv are the height above ground and its vertical speed, kept apart from truePos so the
    /// ground track stays a straight line while the drawn position arcs.
    /// </summary>
    private float h;
    private float hv;
    public Vector2 truePos;

    public bool explode = true;

    public float gravity = -300f;

    public float bounceDamp = 0.7f ; 
    public float lifetime = 8f ; 

    public int numBounces = 2 ; 

    public int damage = 5 ; 

    public int onlyDamageTeam = -1; 

    public float explodeRadius = 16; 

    public string overrideSoundName = "";
    public float rumbleAmount = 7;
    public bool goAwayOnPlanning;

    public GameObject explosion; 
    // Start is called before the first frame update
    void Start()
    {
        h = initialH;
        truePos = transform.position;
        hv = initialHV;  
        velocity = initialVelocity; 
        t = lifetime;

        // A NaN horizontal velocity removes the projectile.
        if(float.IsNaN(velocity.x))
        {
            Destroy(gameObject);
        }
    }
   /// <summary>
   /// Every step uses unit.fdt() times the manager's frame speed, so changing that speed scales
   /// flight, gravity and lifetime together.
   /// </summary>
   float TimeFrame()
    {
        return unit.fdt() * manager.inst.GetFrameSpeed(); 

    }

    void FixedUpdate()
    {
        if(goAwayOnPlanning && manager.GetCurrentState() == 0)
            { 
            Destroy(gameObject);
        }
        if(!goAwayOnPlanning)
        {
            mob.mobActing = true;
        }
        h += hv * TimeFrame();   
        truePos += velocity * TimeFrame(); 
        hv += gravity * TimeFrame();

        // On ground contact the height is mirrored above zero and the vertical speed is reversed
        // and damped: hitting at -100 with bounceDamp 0.7 rebounds at 70. With the default
        // numBounces of 2, the second contact destroys the projectile.
        if(h <= 0)
        {
            h = -h;
            if(explode)
            {
                Explode(); 
               
            }
            hv = -hv*bounceDamp; 
            numBounces--;
            if(numBounces <= 0)
            {
                // Particle systems are unparented and stopped before the object is destroyed, so
                // their existing particles can finish instead of vanishing with it.
                ParticleSystem[] stores = GetComponentsInChildren<ParticleSystem>();  
                for(int i = 0 ; i < stores.Length; i++)
                {

                    stores[i].transform.parent = null; 
                    stores[i].Stop();
                }

                Destroy(gameObject); 
            }
        }

        t -= TimeFrame(); 
        if(t < 0) 
        {
            ParticleSystem[] stores = GetComponentsInChildren<ParticleSystem>();  
            for(int i = 0 ; i < stores.Length; i++)
            {

                stores[i].transform.parent = null; 
                stores[i].Stop();
            }

            Destroy(gameObject); 
        }
    }
    void LateUpdate()
    {
        // The height only offsets the drawn position; truePos stays on the ground track and is
        // what Explode uses for the effect and the damage circle.
        transform.position = (tools.RoundVector(truePos + new Vector2(0, h), truePos.y * 0.01f ));
    }

    void Explode()
    {
        camScript.inst.StartRumble(rumbleAmount, .3f, 30f );
        GameObject e =  Instantiate(explosion, truePos, Quaternion.identity); 
        if(overrideSoundName.Length < 2)
        {
            overrideSoundName = "sounds/cannonHit"; 
        }
        soundPlayer.PlayFromResources(overrideSoundName, 1, 1); 
        e.transform.localScale = Vector2.one * 2;
        e.transform.position = truePos;  

        Collider2D[] hits = Physics2D.OverlapCircleAll(truePos,  explodeRadius, abilityPrefabs.inst.justHitBoxMask);
        for(int i = 0 ; i < hits.Length; i++)
        {
            unit h = hits[i].transform.parent.GetComponent<unit>();
            if(h != null)
            {
                if(onlyDamageTeam == -1 || onlyDamageTeam == h.team)
                { 
                    // Units whose centre is within 16 of the impact take full damage, and others
                    // caught by the circle take half, rounded: 5 becomes 2 because
                    // Mathf.RoundToInt rounds 2.5 to even.
                    if((h.truePos - truePos).magnitude < 16f)
                    {
                        h.Damage(damage, null, new Vector2(), false);
                    }else
                    {
                        h.Damage(Mathf.RoundToInt(damage / 2f), null, new Vector2(), false);                    }
                }

            }
        }
    }
}
