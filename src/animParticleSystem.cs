/*
 * Runs a simple burst of animated objects. Start spawns initialBurst children near the centre,
 * each moving outward at a random speed, and Update moves them and slows them by a constant drag.
 * The system destroys itself once none of the spawned objects still exist.
 */
using UnityEngine;

/// <summary>
/// Per-particle record holding the spawned object, its unrounded local position and its velocity.
/// </summary>
public class aparticle
{
    public aparticle()
    {
        self = null;
    }
    public GameObject self;
    public Vector2 truePos;
    public Vector2 velocity;
}

public class animParticleSystem : MonoBehaviour {

    public GameObject animToInstantiate;
    public int initialBurst;
    public float radius;
    public float drag;
    public float initialMaxSpeed;
    public float initialMinSpeed;

    public aparticle[] allParticles;
    

    void Start()
    {
        allParticles = new aparticle[initialBurst];

        for (int i = 0; i < initialBurst; i++)
        {
            allParticles[i] = new aparticle();
            allParticles[i].self = (GameObject)Instantiate(animToInstantiate);
            allParticles[i].self.transform.parent = transform;
            allParticles[i].truePos = UnityEngine.Random.insideUnitCircle;
            // Velocity points away from the centre along the particle's start offset, with a speed
            // between initialMinSpeed and initialMaxSpeed.
            allParticles[i].velocity = allParticles[i].truePos.normalized * UnityEngine.Random.Range(initialMinSpeed, initialMaxSpeed);
            allParticles[i].self.transform.localPosition = tools.RoundVector(allParticles[i].truePos, 0);
        }
    }

    void Update()
    {
        

        // Becomes true when any particle object still exists, so the system is destroyed only
        // after every one is gone.
        bool allDead = false;
        for (int i = 0; i < initialBurst; i++)
        {
            if (allParticles[i].self != null)
            {
                allDead = true;
                allParticles[i].truePos += allParticles[i].velocity * Time.deltaTime;

                float newVal = allParticles[i].velocity.magnitude;
                // Drag lowers speed linearly: speed 10 with drag 4 reaches 0 after 2.5 seconds and
                // then stays there.
                newVal -= drag * Time.deltaTime;
                if (newVal < 0)
                {
                    newVal = 0;
                }
                
                allParticles[i].velocity = allParticles[i].velocity.normalized * newVal;
                allParticles[i].self.transform.localPosition = tools.RoundVector(allParticles[i].truePos, 0);
            }
        }

        if (!allDead)
        {
            Destroy(gameObject);
        }
    }

}
