/*
 * Shows a pop-up interact button that slides up to its set height and fades in while active, and
 * slides down and fades out otherwise. The static inst marks one button as primary, and only that
 * button ticks down the shared cooldown that a click sets to 3 seconds. While the cooldown is
 * positive, or during a cutscene or menu, every button clears its active flag. A non-primary
 * button also clears it while the primary is active.
 */
using UnityEngine;

public class InteractButton : MonoBehaviour
{
    public menuButton mb;
    public TextMesh text;
    public bool active = false;
    public SpriteRenderer main;
    public static float cooldown;
    float alph;
    float tAlph;
    float height;
    public GameObject parent;
    public static InteractButton inst = null;

    public bool Clicked()
    {
        if (mb.ClickOn())
        {
            cooldown = 3;
        }
        // ClickOn is queried twice, and the value returned is that of the second call.
        return mb.ClickOn();
    }

	public void SetHeight(float h)
    {
        // Height is also the target that the local y eases toward in Update.
        height = h;
        // Sets the local y and keeps local x and z; height also becomes the target the local y
        // eases toward.
        mb.transform.localPosition = new Vector3(mb.transform.localPosition.x, h, mb.transform.localPosition.z);
    }

    public void SetText(string s)
    {
        text.text = s;
    }

    public void ResetColors()
    {
        mb.sprites[0].color = mb.regulars[0];
        mb.ResetState();
    }

	// Use this for initialization
	void Start () {
        if (inst == null) {
            inst = this;
        }
        height = mb.transform.localPosition.y;
        alph = main.color.a;
        tAlph = text.color.a;
        tools.SetAlpha(main, 0);
    }
	
	// Update is called once per frame
	void Update () {
        if (inst == null)
        {
            inst = this;
        }
        if (inst == this)
        {
            cooldown -= Time.deltaTime;
        }

        if(active && cooldown > 0)
        {
            active = false;
        }

        if(fgm.CutsceneOrMenu())
        {
            active = false;
        }

        if(parent != null)
        {
            this.transform.position = parent.transform.position;
        }

        if(inst != this && inst != null && inst.active)
        {
            active = false;
        }

        if (active)
        {
            tools.MoveAlphaTo(main, alph, Time.deltaTime * 9);
            tools.MoveAlphaTo(text, tAlph, Time.deltaTime * 9);
            mb.active = true;
            Vector3 p = mb.transform.localPosition;
            p.y = Mathf.Lerp(p.y, height, Time.deltaTime * 10);
            mb.transform.localPosition = p;
        } else
        {
            Vector3 p = mb.transform.localPosition;
            // The inactive target sits 7 units below height. FlickDownward snaps to 5 below, after
            // which the button eases the last 2 units.
            p.y = Mathf.Lerp(p.y, height - 7, Time.deltaTime * 10);
            mb.transform.localPosition = p;
            mb.active = false;
            mb.ResetState();
            tools.MoveAlphaTo(main, 0, Time.deltaTime * 9);
            tools.MoveAlphaTo(text, 0, Time.deltaTime * 9);
        }

    }

    public void FlickDownward()
    {
        Vector3 p = mb.transform.localPosition;
        // Only lowers the button: one already below height minus 5 keeps its position.
        if (p.y > height - 5)
        {
            p.y = height - 5;
        }
        mb.transform.localPosition = p;
    }
}
