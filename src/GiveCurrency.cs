/*
 * Waits the configured delay after Start, then adds each of the four configured amounts to the
 * matching currency on the caravan that fgm returns.
 */
using UnityEngine;

public class GiveCurrency : MonoBehaviour
{
    public int silver;
    public int blood;
    public int light;
    public int shadow;
    public float delay;
	// Start is called before the first frame update
	void Start()
    {
        Invoke("Do", delay);
    }
    public void Do()
    {
        fgm.GetCaravan().silver += silver;
        fgm.GetCaravan().blood += blood;
        fgm.GetCaravan().light += light;
        fgm.GetCaravan().shadow += shadow;
    }

}
