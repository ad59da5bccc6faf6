/*
 * Fades a button that shows one man between a low opacity and full opacity, depending on whether
 * the mouse is over its collider or LightUp was called since the last Update. Each frame the
 * resulting alpha goes to the drawer, the front and back sprites, the hover line and the selector.
 * SetMan forwards a man to the drawer only when it differs from the current one.
 */
using UnityEngine;

public class manButton : MonoBehaviour
{
    public manDrawer drawer; //This is what is draws
    private Sprite[] ss;
    public bool selected;
    public LineRenderer toLine; //A line is drawn when the button is hovered over
    public Camera overrideCam;
    public Color lineColor = new Color();
    public SpriteRenderer selector;
    public ParticleSystem draftParticles;

    public SpriteRenderer front;

    public SpriteRenderer back;

    public Collider2D col;

    public man current; //Man this button displays

    private void Awake()
    {
        if(overrideCam == null)
        {
            overrideCam = Camera.main;
        }
        toLine = GetComponent<LineRenderer>();
    }

    public void SetMan(man m)
    {
        // Reassigning the man already shown skips drawer.SetMan, so the drawer is not rebuilt for
        // nothing.
        if (current != m)
        {
            drawer.SetMan(m);
        }
        current = m;
    }

    /// <summary>
    /// lighted is a one-frame request: Update clears it once it has been used, so LightUp must be
    /// called every frame to keep the button lit.
    /// </summary>
    private bool lighted = false;
    private float alpha = 0.5f;
    /// <summary>
    /// prevA starts at -1, which alpha never reaches, so the first Update always pushes the
    /// starting opacity.
    /// </summary>
    private float prevA = -1f;
    public float lowAlpha = 0.3f;

    public void LightUp()
    {
        lighted = true;
    }

    private void Update()
    {
        // Alpha moves 8 per second in either direction and is clamped to lowAlpha..1, so going
        // from 0.3 to 1 takes about 0.09 s.
        if (col.OverlapPoint(overrideCam.ScreenToWorldPoint(FInput.mousePosition)) || lighted)
        {
            alpha += Time.deltaTime * 8f;
            lighted = false;
            if (alpha > 1f)
            {
                alpha = 1f;
            }
        }
        else
        {
            alpha -= Time.deltaTime * 8f;
            if (alpha < lowAlpha)
            {
                alpha = lowAlpha;
            }
        }
        // Opacity setters run only when alpha changed since the last frame.
        if (prevA != alpha)
        {
            drawer.SetOpacity(alpha);
            tools.SetAlpha(front, alpha);
            tools.SetAlpha(back, alpha);
            if (toLine != null)
            {
                toLine.SetColors(new Color(lineColor.r, lineColor.g, lineColor.b, alpha), new Color(lineColor.r, lineColor.g, lineColor.b, alpha));
            }
        }
        if (selector != null)
        {
            // With lowAlpha 0.3, alpha 0.3..1 maps to 0..1; at alpha 1 a selected button shows the
            // selector at 1 and an unselected one at 0.5.
            float cul = (alpha - lowAlpha)/0.7f;
            if (!selected)
            {
                cul *= 0.5f;
            }
            tools.SetAlpha(selector, cul);
        }
        prevA = alpha;
    }

    public bool Highlighting()
    {
        return col.OverlapPoint(overrideCam.ScreenToWorldPoint(FInput.mousePosition));
    }
}
