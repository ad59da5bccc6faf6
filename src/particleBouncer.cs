/*
 * Simulates a particle bouncing on flat ground: it slides at a constant ground velocity while its
 * height falls under gravity. Each ground contact flips the height, damps the vertical speed and
 * calls the overridable Impact. It is destroyed once its lifetime runs out.
 */
using UnityEngine;

public class particleBouncer : MonoBehaviour {

    public float gravity = -400f;
    public float bounceDamp = .7f;

    public float lifetime = 1f;
    float t;

    public Vector2 initialVelocity;
    Vector2 velocity;

    public float initialHV;
    public float initialH;
    float h, hv;

    public bool executeOnlyInActingPhase;

    public bool adjustForImpactAtInitialPosition;

    Vector2 truePos;
	// Use this for initialization
	void Start () {
        h = initialH;
        truePos = transform.localPosition;
        hv = initialHV;
        velocity = initialVelocity;
        t = lifetime;
        // Moves the start forward by the ground distance covered in h / hv seconds. For h = 20, hv
        // = 100 and velocity (50, 0), that is 0.2 s, giving +10 on x.
        if (adjustForImpactAtInitialPosition)
        {
            truePos += velocity * (h / hv);
        }
	}

    void FixedUpdate()
    {
        try
        {
            // When gated, the particle freezes while there is no manager or while turns are being
            // set. While it moves, it sets mob.mobActing every step.
            if (executeOnlyInActingPhase)
            {
                if (manager.inst == null || manager.GetCurrentState() == 0)
                    return;
            }

            if (executeOnlyInActingPhase)
            {
                mob.mobActing = true;
            }

            h += hv * unit.fdt();
            truePos += velocity * unit.fdt();
            hv += gravity * unit.fdt();

            // Below ground, the height is mirrored and the vertical speed reversed and damped: h =
            // -2 becomes 2, and hv = -100 becomes 70 with a damping of 0.7.
            if (h <= 0)
            {
                h = -h;
                hv = -hv * bounceDamp;
                // The position is written before Impact, so an override sees the particle at the
                // bounce point.
                transform.localPosition = tools.RoundVector(truePos + new Vector2(0, h), truePos.y * .01f);
                Impact();
            }
            t -= unit.fdt();
            if (t < 0)
                Destroy(gameObject);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    void LateUpdate()
    {
        // The drawn position is the ground point raised by the height, rounded, with depth taken
        // from ground y times 0.01.
        transform.localPosition = tools.RoundVector(truePos + new Vector2(0, h), truePos.y * .01f);
    }

    public float GetH()
    {
        return h;
    }

    public float GetHV()
    {
        return hv;
    }

    public virtual void Impact()
    {
    }
}
