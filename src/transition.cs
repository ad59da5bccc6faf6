/*
 * Shows a full-screen stage banner between game phases: a gradient and cover fade in and out while
 * a word slides across the lower-left of the UI camera's view, with per-stage particles.
 * TransitionTo picks the word, colors and particles for a stage number and starts the timer at
 * 0.3; Update advances it by unit.dt, drives alpha and text position from it, and ends the banner
 * once it reaches transitionTime. FirstUpdate runs on the first Update to lay the pieces out
 * against the UI camera and hide them. While the preparations menu is open, the timer is held just
 * past the midpoint so the banner stays nearly fully shown.
 */
using UnityEngine;

public class transition : MonoBehaviour
{
    /// <summary>
    /// Full length of a banner in seconds; alpha peaks at the midpoint, 0.75.
    /// </summary>
    public static readonly float transitionTime = 1.5f;

    public static readonly Color darkGradient = new Color(0.08f, 0.07f, 0.04f, 1f);

    public Color planColor;

    public Color executeColor;

    public Color replayColor;

    public Color overlayColor;

    private float orth;

    public Transform text;

    public Transform gradient;

    public Transform cover;

    public TextMesh childText;

    private Vector2 lowerLeft;

    /// <summary>
    /// Counts down each Update; FirstUpdate runs only on the frame it reaches 0, the first Update.
    /// </summary>
    private int firstUpdates = 1;

    private int phase;

    private bool transitioning;

    private float timer;

    public Vector2 textDisplace;

    public ParticleSystem planParticles;

    public ParticleSystem executeParticles;

    public ParticleSystem prepareParticles;

    public static transition inst;

    private void Awake()
    {
        transition.inst = this;
    }

    private void Start()
    {
        transition.inst = this;
        // Unparenting lets the banner place itself at the world origin on its own.
        base.transform.parent = null;
    }

    private void FirstUpdate()
    {
        // Keeps z but moves x and y to the origin.
        base.transform.position = new Vector3(0f, 0f, base.transform.position.z);
        this.orth = uiCam.UICam().orthographicSize;
        this.text.GetComponent<TextMesh>().anchor = TextAnchor.LowerLeft;
        this.text.GetComponent<TextMesh>().alignment = TextAlignment.Left;
        // A 5 px inset from the screen's lower-left corner, in UI world units; TransitionTo later
        // replaces it.
        this.lowerLeft = uiCam.UICam().ScreenToWorldPoint(new Vector2(5f, 5f));
        // Screen.width / 2 is integer division; the particles sit at the bottom center of the
        // screen at z 150.
        Vector3 particlePos = uiCam.UICam().ScreenToWorldPoint(new Vector3((float)(Screen.width / 2), 0f, 0f));
        particlePos = new Vector3(particlePos.x, particlePos.y, 150f);
        this.planParticles.transform.position = particlePos;
        this.executeParticles.transform.position = particlePos;
        this.prepareParticles.transform.position = particlePos;
        this.gradient.localScale = new Vector3(this.orth, this.orth / 2000f, 1f);
        // Raises the gradient above lowerLeft.y by half of 1024 times its vertical scale, rounding
        // through tools.RoundVector with the current z.
        this.gradient.transform.position = tools.RoundVector(new Vector2(this.gradient.transform.position.x, this.lowerLeft.y + 1024f / 2f * this.gradient.transform.localScale.y), this.gradient.transform.position.z);
        this.cover.localScale = new Vector3(this.orth, this.orth / 1000f, 1f);
        // Leaves everything invisible until a TransitionTo call.
        Hide();
        transition.inst = this;
    }

    /// <summary>
    /// Needs inst to be set; the text is parked far off to the left at x -1000.
    /// </summary>
    public static void Hide()
    {
        transition.inst.gradient.GetComponent<SpriteRenderer>().color = Color.clear;
        transition.inst.cover.GetComponent<SpriteRenderer>().color = Color.clear;
        transition.inst.timer = 0f;
        transition.inst.transitioning = false;
        transition.inst.text.transform.localPosition = new Vector3(-1000f, 0f, -2f);
    }

    private void Update()
    {
        this.firstUpdates--;
        if (this.firstUpdates == 0)
        {
            this.FirstUpdate();
        }
        // Refreshed each frame so the text offsets follow the camera's size.
        this.orth = uiCam.UICam().orthographicSize;
        if (this.transitioning)
        {
            if (fgm.CutsceneOrMenu())
            {
                // Jumps the timer to the end, so the banner finishes this frame unless the
                // preparations clamp below pulls it back.
                this.timer = transition.transitionTime;
            }
            this.timer += unit.dt();
            if (preparationsMenu.preparing && !preparationsMenu.aboutDone)
            {
                // Holds the timer at 0.76 while preparing, just past the 0.75 peak, until
                // aboutDone is set.
                if (this.timer > transition.transitionTime / 2f)
                {
                    this.timer = transition.transitionTime / 2f + 0.01f;
                }
            }
            else
            {
                // With looping off, the PREPARE particles run out instead of repeating.
                this.prepareParticles.loop = false;
            }
            // Alpha rises from 0 at timer 0 to 1 at 0.75 and back to 0 at 1.5; e.g. timer 0.3
            // gives |0.3 - 0.75| = 0.45, 0.45 * 2 / 1.5 = 0.6, sqrt(0.4) ≈ 0.63.
            float a = Mathf.Sqrt(1f - Mathf.Abs(this.timer - transition.transitionTime / 2f) * 2f / transition.transitionTime);
            // A fifth power makes the text rush in, linger near the midpoint and rush out; slide is
            // 0 at 0.75 and 0.0625 at timer 1.25.
            float slide = -Mathf.Pow(transition.transitionTime / 2f - this.timer, 5f) * 2f;
            this.gradient.GetComponent<SpriteRenderer>().color = new Color(transition.darkGradient.r, transition.darkGradient.g, transition.darkGradient.b, a * transition.darkGradient.a);
            this.cover.GetComponent<SpriteRenderer>().color = new Color(this.overlayColor.r, this.overlayColor.g, this.overlayColor.b, a * this.overlayColor.a);
            if (this.timer >= transition.transitionTime)
            {
                // On finishing, the timer resets and the text is parked 4.1 orth left of
                // lowerLeft.
                this.timer = 0f;
                this.gradient.GetComponent<SpriteRenderer>().color = Color.clear;
                this.text.transform.localPosition = new Vector3(this.lowerLeft.x - this.orth * 4.1f, this.lowerLeft.y, -2f);
                this.transitioning = false;
            }
            else
            {
                // Negative slide before the midpoint puts the text left of lowerLeft and positive
                // slide puts it right; e.g. orth 5 and timer 0.3 give slide -0.0369 and an offset
                // of 5 * 20 * -0.0369 ≈ -3.7.
                this.text.transform.localPosition = new Vector3(this.lowerLeft.x + this.orth * 20f * slide, this.lowerLeft.y, -2f);
            }
            // Text alpha grows as slide nears zero; at the exact midpoint this is a division by zero
            // giving infinity.
            float textAlpha = 1f / Mathf.Abs(this.orth * 10f * slide);
            // For example orth 5 and slide ±0.0369 (timer 0.3 or 1.2) give 1 / 1.845 ≈ 0.54; once
            // |slide| drops below 0.02 at that size the value passes 1.
            tools.SetAlpha(this.text.GetComponent<TextMesh>(), textAlpha);
        }
        else
        {
            // While idle, all three particle systems are cleared every frame so no leftover
            // particles show.
            this.executeParticles.Clear();
            this.planParticles.Clear();
            this.prepareParticles.Clear();
        }
    }

    private void LateUpdate()
    {
        if (this.transitioning)
        {
            // Runs after the frame's Updates and pins the banner back to the origin while it is
            // showing.
            base.transform.position = new Vector3(0f, 0f, base.transform.position.z);
        }
    }

    /// <summary>
    /// Stage 0 shows PLAN, 1 EXECUTE, 2 REPLAY and 3 PREPARE; any other value keeps the previous
    /// word and colors but still starts the banner.
    /// </summary>
    public static void TransitionTo(int stage)
    {
        if (transition.inst != null)
        {
            // A 25 px inset plus textDisplace, replacing the 5 px point set in FirstUpdate.
            transition.inst.lowerLeft = (Vector2)uiCam.UICam().ScreenToWorldPoint(new Vector2(25f, 5f)) + transition.inst.textDisplace;
            if (stage != 0)
            {
                if (stage != 1)
                {
                    if (stage != 2)
                    {
                        if (stage == 3)
                        {
                            transition.inst.text.GetComponent<TextMesh>().text = "PREPARE";
                            // Stage colors are set with zero alpha so the fade in Update starts
                            // from transparent.
                            transition.inst.gradient.GetComponent<SpriteRenderer>().color = new Color(transition.inst.replayColor.r, transition.inst.replayColor.g, transition.inst.replayColor.b, 0f);
                            transition.inst.childText.color = transition.inst.replayColor;
                            transition.inst.prepareParticles.Play();
                            // Looping keeps the PREPARE particles going until Update turns it off
                            // outside the preparations menu.
                            transition.inst.prepareParticles.loop = true;
                        }
                    }
                    else
                    {
                        transition.inst.text.GetComponent<TextMesh>().text = "REPLAY";
                        transition.inst.gradient.GetComponent<SpriteRenderer>().color = new Color(transition.inst.replayColor.r, transition.inst.replayColor.g, transition.inst.replayColor.b, 0f);
                        transition.inst.childText.color = transition.inst.replayColor;
                    }
                }
                else
                {
                    transition.inst.text.GetComponent<TextMesh>().text = "EXECUTE";
                    transition.inst.gradient.GetComponent<SpriteRenderer>().color = new Color(transition.inst.executeColor.r, transition.inst.executeColor.g, transition.inst.executeColor.b, 0f);
                    transition.inst.childText.color = transition.inst.executeColor;
                    transition.inst.executeParticles.Play();
                }
            }
            else
            {
                transition.inst.text.GetComponent<TextMesh>().text = "PLAN";
                transition.inst.gradient.GetComponent<SpriteRenderer>().color = new Color(transition.inst.planColor.r, transition.inst.planColor.g, transition.inst.planColor.b, 0f);
                transition.inst.childText.color = transition.inst.planColor;
                transition.inst.planParticles.Play();
            }
            transition.inst.cover.GetComponent<SpriteRenderer>().color = new Color(transition.inst.overlayColor.r, transition.inst.overlayColor.g, transition.inst.overlayColor.b, 0f);
            // Starting at 0.3 skips the start of the fade, so the banner is visible for about 1.2
            // s.
            transition.inst.timer = 0.3f;
            transition.inst.transitioning = true;
            transition.inst.phase = stage;
            transition.inst.text.transform.localPosition = new Vector3(-transition.inst.orth * 4.1f, -transition.inst.orth, -2f);
        }
    }
}
