/*
 * Spawns copies of a sprite object as particles and sets each one up through its particle2D
 * component. Start can pre-fill the emitter, and Update emits at a fixed spacing while the timer
 * is still positive. Both go through DoLaunch, which places, parents, scales and launches each
 * copy. The timer counts down every frame, and with autoDestroy the emitter's object is destroyed
 * once the timer goes negative.
 */
using UnityEngine;

public class particleSystem2D : MonoBehaviour
{
    public bool preBatch = false;
    public bool autoDestroy = false;

    private float ptime = 0.1f;
    public float timer = 0f;
    private float originalTimer;
    public float delay = 0f;
    public float particleLifeTime;
    public bool particleFadeOut = false;
    public float timeBetweenParticles;
    public bool zBasedY = false;
    public float zOrigin = 0;

    public bool randomVelocity = false;
    public bool particleRoam = false;
    public float particleRoamTimer = 0;
    public float magnitude;
    public float minMagnitude = 0f;
    public Vector2 setVelocity;
    public float acceleration;
    public Vector2 accelerationVector;
    public float scale = 1f;
    public GameObject spriteObj;
    public Color color = Color.white;
    public bool onPlane = false;
    public bool line = false;
    public float x;
    public float y;
    public Vector2 pointA;
    public Vector2 pointB;
    public bool blockParticles = false;

    // Start is called before the first frame update
    void Start()
    {
        if (spriteObj == null)
        {
            return;
        }
        originalTimer = timer;
        //buffer start
        if (preBatch)
        {
            // Pre-filling launches particles with shrinking lifetimes, so they look as if they
            // were emitted earlier; a lifetime of 1 with spacing 0.25 gives four particles with
            // lifetimes 1, 0.75, 0.5 and 0.25.
            float st = particleLifeTime;
            while (st > 0)
            {
                DoLaunch(st);
                st -= timeBetweenParticles;
            }
        }
    }

    
    void Update()
    {
        delay -= Time.deltaTime;
        if (timer < (originalTimer-delay) || 
            delay == 0f)
        {
            ptime -= unit.dt();
        }
        // A loop rather than an if lets one long frame emit several particles: with spacing 0.05
        // and ptime at -0.12, it launches three and leaves ptime at 0.03.
        while(ptime <= 0f && 
            timer > 0f)
        {
                DoLaunch(particleLifeTime);
                ptime += timeBetweenParticles;
        }
        timer -= unit.dt();
        if (timer < 0 && autoDestroy)
            Destroy(this.gameObject);
    }

    private void DoLaunch(float lt)
    {
        if (blockParticles)
        {
            return;
        }
        GameObject t = spriteObj;
        if(spriteRef.inst != null)
        {
            t = spriteRef.GetParticleObject();
        }
        GameObject p = Instantiate(t);
        if (!line)
        {
            // Rectangle mode places the particle at a uniform offset within an x by y area centred
            // on the emitter; line mode below uses pointA and pointB as world positions, not
            // offsets.
            p.transform.position = this.transform.position + new Vector3(
            Random.value * x - x / 2,
            Random.value * y - y / 2, 0);
        }
        else
        {
            Vector2 r = pointA + (pointB - pointA) * Random.value;
            p.transform.position = new Vector3(r.x, r.y, 0);
        }
        if (spriteRef.inst == null)
        {
            p.transform.parent = transform;
        }
        else
        {
            p.transform.parent = spriteRef.GetTransform();
        }
        p.transform.localScale = new Vector3(scale, scale, 1);
        if (randomVelocity)
        {
            // This overwrites the field, so the random direction carries over into later launches.
            setVelocity = Random.insideUnitCircle.normalized;
        }
        // Speed is uniform between minMagnitude and magnitude, and the direction is normalised, so
        // the length of setVelocity does not matter.
        float mag = minMagnitude + Random.value * (magnitude - minMagnitude);
        p.GetComponent<particle2D>().Launch(lt, particleFadeOut, color,
            setVelocity.normalized * mag, acceleration, accelerationVector);
        p.GetComponent<particle2D>().roam = particleRoam;
        p.GetComponent<particle2D>().roamTimer = particleRoamTimer;
        p.GetComponent<particle2D>().zBasedY = this.zBasedY;
        p.GetComponent<particle2D>().zOrigin = this.zOrigin;
        p.layer = gameObject.layer;
    }
    
}
