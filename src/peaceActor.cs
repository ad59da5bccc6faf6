/*
 * Moves a cutscene character toward a target point by updating the position and flags on its
 * CharDrawer. MoveTo sets the target and starts motion, and Stop halts it. Each frame Update stops
 * within 1.2 units of the target. Otherwise it steps toward the target at speed and sets the
 * facing flags. Above speed 40 it also leaves smoke puffs.
 */
using UnityEngine;

/// <summary>
/// a character actor to be piloted in cutscenes. Otherwise outside of traditional game mechanics, or the human controller is out of the player's hands.
/// 
/// </summary>
public class peaceActor : MonoBehaviour
{
    public bool moving;
    public Vector2 desired = Vector2.zero;
    public float speed = 10f;
    CharDrawer pd;
    float smokeTimer;

    private void Start()
    {
        pd = GetComponent<CharDrawer>();
    }

    void Update()
    {
        pd.running = moving;
        // Arrival counts as within 1.2 units of the target, which ends motion.
        if ((pd.truePos - desired).magnitude<1.2f)
        {
            moving = false;
            return;
        }
        // Fast moves leave a smoke puff every 0.08 to 0.13 seconds. Adding to the timer keeps the
        // spacing even when a frame overshoots.
        if (moving && speed>40f)
        {
            smokeTimer -= Time.deltaTime;
            if (smokeTimer<0)
            {
                smokeTimer += Random.Range(0.08f, 0.13f);
                GameObject.Instantiate(abilityPrefabs.inst.kickSmoke, tools.RoundVector(pd.truePos, transform.position.z + 0.5f), abilityPrefabs.inst.kickSmoke.transform.rotation);
            }
        }
        Vector2 delta = desired - pd.truePos;
        pd.running = moving;
        if (moving)
        {
            // Moves speed units per second toward the target: at speed 10 and 60 frames per
            // second, each step is about 0.17 units.
            pd.truePos += delta.normalized * speed * Time.deltaTime;
            // A zero component leaves that facing flag unchanged, so straight vertical moves keep
            // the last horizontal facing.
            if (delta.x>0)
            {
                pd.facingLeft = false;
            }
            if (delta.x<0)
            {
                pd.facingLeft = true;
            }
            if (delta.y>0)
            {
                pd.facingUp = true;
            }
            if (delta.y<0)
            {
                pd.facingUp = false;
            }
        }
    }

    public void Stop()
    {
        moving = false;
    }

    public void MoveTo(Vector2 v)
    {
        moving = true;
        desired = v;
    }
}
