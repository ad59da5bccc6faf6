/*
 * Emits copies of smokeObj at a fixed interval, each at a random point within radius of this
 * object and parented under spriteRef's transform. Destroys itself once deathTimer runs out.
 */
using UnityEngine;

public class smokeTrail : MonoBehaviour {
    public int scale = 1;
    public GameObject smokeObj;
    public float timeBetweenParticles = 0.5f;
    public float relativeZ;
    public float radius;
    public float deathTimer;
    float timer;
	void Update () {
        timer -= unit.dt();
        deathTimer -= unit.dt();
        if (deathTimer <= 0){
            Destroy(gameObject);
        }
        // Several puffs spawn in one frame if the step spans more than one interval;
        // timeBetweenParticles must be positive for this loop to end.
        while (timer <= 0){
            timer += timeBetweenParticles;
            GameObject s = Instantiate(smokeObj);
            s.transform.localScale = new Vector3(scale, scale, scale);
            s.transform.position = tools.RoundVector(transform.position + (Vector3)Random.insideUnitCircle * radius, transform.position.z + relativeZ);
            s.transform.parent = spriteRef.GetTransform();
        }
	}
}
