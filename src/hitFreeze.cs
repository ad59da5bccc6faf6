using UnityEngine;

/// <summary>
/// Sets the unit time scale to zero for freezeTime seconds of real fixed-step time, then restores
/// it.
/// </summary>
public class hitFreeze : MonoBehaviour
{
    public static hitFreeze inst;

    public float timer;
    public float freezeTime = 0.3f;

    public float prev=1f;

    void Awake()
    {
        inst = this;
    }

    void FixedUpdate()
    {
        if (timer > 0f)
        {
            timer -= Time.fixedDeltaTime;
            if (timer <= 0f)
            {
                timer = 0f;
                unit.timeScale = prev;
            }
        }
    }

    public static void Freeze()
    {
        Debug.Log(1);
        // A second Freeze during a freeze keeps the earlier prev, so the scale is restored
        // afterwards.
        if (inst.timer <= 0f)
            inst.prev = unit.timeScale;
        
        unit.timeScale = 0f;
        
        inst.timer = inst.freezeTime;
    }
}
