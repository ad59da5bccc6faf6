/*
 * Fires a single cannonball once manager.GetCurrentState() returns 1, then moves it in code and
 * ray-casts ahead each frame against abilityPrefabs.inst.justObstHitBoxMask. Fire plays the sound
 * and spawns the ball particles a frame's worth of direction ahead, plus a blast 18 units along
 * the direction. The first hit collider whose parent carries a unit gets an explosion and 1000
 * damage, and the ball stops; fired is never reset, so there is only one shot.
 */
using UnityEngine;

public class cannonTEMP : MonoBehaviour {
    GameObject cannonball;
    Vector2 ctruepos;
    
    public Vector2 direction;

    public float speed;
    bool fired = false;
	// Update is called once per frame
	void Update () {
        if (cannonball != null)
        {
            // The ray spans speed * Time.deltaTime, which is this frame's travel for a unit-length
            // direction.
            RaycastHit2D[] hitArray = Physics2D.RaycastAll(ctruepos, direction, speed * Time.deltaTime, abilityPrefabs.inst.justObstHitBoxMask);
            for (int i = 0; i < hitArray.Length; i++)
            {
                if (hitArray[i].collider != null)
                {
                    // Colliders whose parent has no unit are passed over, and the ball flies on.
                    if (hitArray[i].collider.transform.parent.GetComponent<unit>() != null)
                    {
                        GameObject cur = Instantiate(Resources.Load<GameObject>("valkyrieSplode"));
                        soundPlayer.PlaySound(18);
                        cur.transform.localScale = Vector2.one*2;
                        cur.transform.position = hitArray[i].point;
                        cannonball.transform.position = hitArray[i].point;
                        cannonball.GetComponent<ParticleSystem>().Stop();
                        hitArray[i].collider.transform.parent.GetComponent<unit>().Damage(1000, null, Vector2.zero, false);
                        // Only one unit is hit; the ball stops here and is no longer moved or checked.
                        cannonball = null;
                        break;
                    }
                }
            }

            ctruepos += direction * Time.deltaTime * speed;
            

        }
        else
        {
            if(manager.GetCurrentState() == 1 && fired == false)
            {
                Fire();
            }
        }
	}
    private void LateUpdate()
    {
        if (cannonball != null)
        {
            // Depth is 0.01 times the y coordinate, so the ball sorts by its height on screen.
            cannonball.transform.position = tools.RoundVector(ctruepos, 0.01f * ctruepos.y);
        }
    }

    void Fire()
    {
        soundPlayer.PlayFromResources("cannonFireSound", 1, 1);
        fired = true;
        cannonball = Instantiate(Resources.Load<GameObject>("cannonballparticles"), transform.position, Quaternion.identity);
        ctruepos = transform.position + (Vector3)direction * Time.deltaTime;
        cannonball.transform.position = tools.RoundVector(ctruepos,0.01f *ctruepos.y);

        GameObject cannon = Instantiate(Resources.Load<GameObject>("valkyrieSplode"));
        cannon.transform.localScale = Vector2.one * 1;
        cannon.transform.position = tools.RoundVector((Vector2)transform.position + direction.normalized*18, 0.01f* ctruepos.y);
    }
}
