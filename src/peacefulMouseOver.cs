/*
 * Draws a single hover marker at whatever position other code last wrote into overThis. Each
 * Update shows it there, or hides it when overThis is zero, during dialogue or during a cutscene.
 * It then clears overThis, so writers must set it again every frame.
 */
using UnityEngine;

public class peacefulMouseOver : MonoBehaviour
{
    public static Vector2 overThis = Vector2.zero;
    public static peacefulMouseOver inst;
    SpriteRenderer sr;
    Color baseColor;
    float flashTimer;
    private void Start()
    {
        inst = this;
        sr = GetComponent<SpriteRenderer>();
        baseColor = sr.color;
    }

    void Update()
    {
        if (fgm.cutscene || manager.MenuOrCutscene())
        {
            GetComponent<SpriteRenderer>().enabled = false;
            return;
        }
        // Flash turns the marker white; the base colour returns once the .05 second timer goes
        // negative.
        if (flashTimer < 0) { sr.color = baseColor; }

        GetComponent<anim2D>().frameLengthMs = 80;
        flashTimer -= Time.deltaTime;

        if (civilianDialogueBox.reading)
        {
            overThis = Vector2.zero;
        }

        if (overThis == Vector2.zero) { GetComponent<SpriteRenderer>().enabled = false; }
        else
        {            
            GetComponent<SpriteRenderer>().enabled = true;
            transform.position = tools.RoundVector(overThis, -50);
        }
        overThis = Vector2.zero;
    }

    public void Flash()
    {
        sr.color = Color.white;
        flashTimer = .05f;
    }
}
