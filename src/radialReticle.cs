/*
 * Places numDots copies of dotObject evenly on a circle under a holder object. Update spins them
 * at degreesPerSecond, rescales them when radius changes, and sets their colour every frame.
 * SetColor, GetColor and ClearTrails act on the dots once Start has built them; before that,
 * SetColor and ClearTrails do nothing and GetColor returns clear.
 */
using UnityEngine;

public class radialReticle : MonoBehaviour
{
    public GameObject dotObject;

    public GameObject toParent;

    public int numDots = 10;

    public float radius = 50.0f;
    public float degreesPerSecond = 10.0f;

    SpriteRenderer[] dots;

    Vector2[] truePositions;
    
    public float dotScale = 1.0f;

    Vector2 def = new Vector2(-10000, 0);

    public unit parent;

    public bool snap = true;

    float t;

    public GameObject dotHolder;
    public bool deactivateDotHolderOnStart;
    jumpDots jd;

    float prevRadius;

    public bool overrideColor;

    public Color newColor;

    /// <summary>
    /// Creates a holder under this transform only when none exists; Start then reuses it.
    /// </summary>
    public void AssignDotHolder()
    {
        if (dotHolder == null)
        {
            dotHolder = new GameObject("dotHolder");
            dotHolder.transform.parent = transform;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // An existing holder is reparented here and recentred.
        if (dotHolder == null)
        {
            dotHolder = new GameObject("dotHolder");
        }

        if (deactivateDotHolderOnStart)
        {
            dotHolder.SetActive(false);
        }

        dotHolder.transform.parent = transform;
        dotHolder.transform.localPosition = Vector3.zero;

        dots = new SpriteRenderer[numDots];

        truePositions = new Vector2[numDots];

        for (int i = 0; i < numDots; i++)
        {
            dots[i] = Instantiate(dotObject).GetComponent<SpriteRenderer>();
            dots[i].transform.parent = dotHolder.transform;
            // (i * 360) / numDots is integer division, so with 7 dots the second sits at 51
            // degrees, not 51.43.
            dots[i].transform.localPosition = (Vector2.right * radius).Rotate((i * 360) / numDots);

            truePositions[i] = (Vector2.right * radius).Rotate((i * 360) / numDots);
            dots[i].gameObject.layer = gameObject.layer;
        }

        prevRadius = radius;

        // A child jumpDots gets this reticle's parent unit and the launch values 175 and -300.
        jd = GetComponentInChildren<jumpDots>();

        if (jd != null)
        {
            jd.parent = parent;
            jd.initialVerticalVelocity = 175;
            jd.verticalAcceleration = -300;
        }
    }

    public void SetColor(Color c)
    {
        if (dots == null)
            return;

        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].color = c;
        }
    }

    public Color GetColor()
    {
        if (dots == null || dots.Length < 1)
            return Color.clear;
        return dots[0].color;
    }

    public void ClearTrails()
    {
        if (dots == null)
            return;
        for (int i = 0; i < numDots; i++)
        {
            // Stops at the first index past dots or the first null dot.
            if (i >= dots.Length)
                return;
            if (dots[i] == null)
                return;
            if (dots[i].GetComponent<spawnerBlipEffect>() != null)
            {
                dots[i].GetComponent<spawnerBlipEffect>().ClearAll();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < numDots; i++)
        {
            Vector2 d = truePositions[i];

            // The step from the old to the new position gives each BlipPointer its facing, so the
            // pointers follow the spin.
            truePositions[i] = truePositions[i].Rotate(degreesPerSecond * unit.dt());

            BlipPointer b = dots[i].GetComponent<BlipPointer>();

            if (b != null)
            {
                b.explicitDirection = true;
                b.direction = truePositions[i] - d;
            }

            // A radius change since the last frame rescales each position to the new length,
            // keeping its angle, and clears that dot's trail.
            if (radius != prevRadius)
            {
                truePositions[i] = truePositions[i].normalized * radius;

                if (dots[i].GetComponent<spawnerBlipEffect>() != null)
                {
                    dots[i].GetComponent<spawnerBlipEffect>().ClearAll();
                }
            }
            if (snap)
            {
                dots[i].transform.localPosition = tools.RoundVector(truePositions[i], 0);
            } 
            else
            {
                dots[i].transform.localPosition = tools.DoVector(truePositions[i], 0);
            }

            // Colour resets each frame to white at 0.7 alpha, or to newColor with overrideColor,
            // so a SetColor call lasts only until the next Update.
            Color c = new Color(1, 1, 1, 0.7f);

            if (overrideColor)
                c = newColor;
            dots[i].GetComponent<SpriteRenderer>().color = c;
        }

        prevRadius = radius;
    }

    void LateUpdate()
    {
        
    }
}
