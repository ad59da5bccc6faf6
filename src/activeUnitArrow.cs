/*
 * Shows a team-colored arrow at the edge of the UI camera's view that points toward a watched unit
 * whenever that unit is outside the main camera's visible area. Update works out the unit's offset
 * from the camera, sets the onScreen flag, and places and rotates the arrow. LateUpdate reads that
 * flag together with the game state to pulse the arrow's alpha or fade it out.
 */
using UnityEngine;

public class activeUnitArrow : MonoBehaviour
{
    public SpriteRenderer sr;
    public unit watching;

    public bool thisIsAStupidIdea;

    private bool onScreen;

    private float a;

    private float timer;

    void Start()
    {
        sr.color = manager.GetTeamColor(watching.team, watching.commandable, watching.potentialAlly);
        // When thisIsAStupidIdea is set, the arrow still takes its color and then switches itself
        // off.
        gameObject.SetActive(!thisIsAStupidIdea);
    }
    void Update()
    {
        Camera uiC = uiCam.UICam();
        Vector2 worldPos = watching.truePos - camScript.inst.truePos;

        float y = Camera.main.orthographicSize * 2f;
        // The visible height is twice the orthographic size, and the width assumes 16:9. For
        // example, size 90 gives a height of 180 and a width of 320.
        float x = y * 16f / 9f;

        if (Mathf.Abs(worldPos.x) > x / 2f || Mathf.Abs(worldPos.y) > y / 2f)
        {
            onScreen = false;
        }
        else
        {
            onScreen = true;
            // While the unit is on screen the arrow keeps its last position, and LateUpdate fades
            // it out.
            return;
        }
        if (Screen.height > Screen.width)
        {
            // If the screen is taller than it is wide, use the width instead.
            y = Screen.width;

            // The radius from the UI camera centre to the edge is the half-height. In portrait it
            // is scaled by width/height, which gives the half-width.
            y = uiCam.UICam().orthographicSize * (Screen.width / (float)Screen.height);
        }
        else
        {
            y = uiCam.UICam().orthographicSize;
        }

        // Moves the arrow along the direction to the unit and pulls it 24 units inside that edge
        // radius.
        worldPos = worldPos.normalized * y - worldPos.normalized * 24;
        Vector2 uiPos = (Vector2)uiCam.UICam().transform.position + worldPos;

        transform.position = new Vector3(uiPos.x, uiPos.y, -50);

        // Converts the radian angle from straight up into degrees and negates it. The Rotate call
        // negates it again, so the net z rotation is the angle itself.
        float angle = (tools.GetAngleRadians(new Vector2(0, 1), worldPos) * -360 / (Mathf.PI * 2));
        transform.rotation = Quaternion.identity;
        transform.Rotate(new Vector3(0, 0, 1), -angle);
    }

    private void LateUpdate()
    {
        timer += Time.deltaTime;

        if (timer > Mathf.PI * 2)
        {
            // Wrapping at 2π keeps both sine pulses continuous, because 16·2π and 6·2π are whole
            // cycles.
            timer -= Mathf.PI * 2;
        }

        if (manager.GetCurrentState() == 1 && watching.StillMoving() && !onScreen)
        {
            // State 1 with the unit still moving gives a fast pulse with alpha between 0.25 and
            // 0.8. State 0 with an aggro target on team 0 gives a slower pulse between 0.15 and
            // 0.5. Otherwise alpha drops by 6 per second down to 0.
            float sin = Mathf.Sin(timer * 16);
            sin = (sin + 1) / 2f;
            sin = sin * 0.55f + 0.25f;
            a = tools.MoveFloatTowards(a, sin, Time.deltaTime * 6f);
        }
        else if (manager.GetCurrentState() == 0 && watching.aggroTarget != null && watching.aggroTarget.team == 0 && !onScreen)
        {
            float sin = Mathf.Sin(timer * 6);
            sin = (sin + 1) / 2f;
            sin = sin * 0.35f + 0.15f;
            a = tools.MoveFloatTowards(a, sin, Time.deltaTime * 6f);
        }
        else
        {
            a -= Time.deltaTime * 6f;

            if (a < 0)
            {
                a = 0;
            }
        }

        tools.SetAlpha(sr, a);
    }
}
