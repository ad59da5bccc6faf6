using UnityEngine;

/**
 * A single object that can be part of a mob.
 */
public class uniMobObj : MonoBehaviour
{
	//All sprite renderers in the hurt box.
	private SpriteRenderer[] allRenderers;
	//Num allocated sprite renderers
	private int numRenderers;
    private int flashes;
    private float hitFlash;

    /**
     * Initialize the hurtbox, instantiate array of renderers.
     */
    void Awake()
    {
        // Fixed capacity of 100; AddRenderer ignores renderers beyond that.
        allRenderers = new SpriteRenderer[100];
        numRenderers = 0;
    }

    /**
     * Add a single renderer to the hurtbox.
     */
    public void AddRenderer(SpriteRenderer r)
    {
        if (numRenderers < allRenderers.Length)
        {
            allRenderers[numRenderers] = r;
            numRenderers++;
        }
    }

    /**
     * Get array of all renderers in this object.
     */
    public SpriteRenderer[] GetRenderers()
    {
        // The whole backing array is returned, including unused null slots; only the first
        // NumRenderers entries are filled.
        return allRenderers;
    }

    /**
     * Get the number of renderers in this hurtbox.
     */
    public int NumRenderers()
    {
        return numRenderers;
    }

    /**
     * Update the flashing.
     */
    void Update()
    {
        FlashUpdate();
    }

    /**
     * Perform update on the flash operation.
     */
    private void FlashUpdate()
    {
        // Each flash is a 0.15 second cycle with the sprites hidden for its last 0.07 seconds;
        // counts down until flashes goes negative.
        if (flashes >= 0)
        {
            hitFlash -= unit.fdt();
            if (hitFlash < 0.07)
            {
                Visible(false);
            }
            else
            {
                Visible(true);
            }
            if (hitFlash < 0)
            {
                // Adding rather than resetting keeps leftover frame time, so cycles stay 0.15
                // seconds apart.
                hitFlash += 0.15f;
                flashes--;
            }
        }
        else if (flashes > -2)
        {
            Visible(true);
            flashes = -2;
        }
    }

    /**
     * Change visibility of all renderers.
     */
    void Visible(bool v)
    {
        for (int i = 0; i < numRenderers; i++)
        {
            allRenderers[i].enabled = v;
        }
    }

    /**
     * Perform a hit flash, a flashy effect that tells the player that something has been hit.
     */
    public void HitFlash(int num)
    {
        flashes = num;
        hitFlash = 0.15f;
        for (int i = 0; i < numRenderers; i++)
        {
            flashManager.StartFlash(allRenderers[i], 3, 0.05f, 0.05f);
        }
    }
}
