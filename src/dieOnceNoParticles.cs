/*
 * Destroys its object once its particles have died out. With children set, every ParticleSystem in
 * the hierarchy, the object's own included, must hold zero live particles. Otherwise only the
 * object's own system counts, and it must also have emission disabled or be stopped.
 */
using UnityEngine;

public class dieOnceNoParticles : MonoBehaviour
{
    private bool children;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(children)
        {
            ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem p in all)
            {
                if (p.particleCount > 0)
                {
                    return;
                }
            }
            Destroy(gameObject);
        }
        else
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps.emission.enabled == false || ps.isStopped == true)
            {
                if (ps.particleCount <= 0)
                {
                    Destroy(gameObject);
                }
            }
            return;
        }
    }
}
