/*
 * Drives the party menu's main option buttons. Each frame it highlights the button under the mouse
 * and handles a left click on it. Colliders are cached in Start in the same order as buttons.
 * Index 0 saves, 1 loads the save screen, 2 does nothing and 3 loads the title screen.
 */
using UnityEngine;

public class partyMenuMainOptions : MonoBehaviour
{
    public SpriteRenderer[] buttons;
    Collider2D[] cols;
    public Sprite reg, hl;
    public TextMesh gameTime;

    private void Start()
    {
        // cols stays parallel to buttons, so both use the same index.
        cols = new Collider2D[buttons.Length];
        for (int i=0; i<buttons.Length; i++)
        {
            cols[i] = buttons[i].GetComponent<Collider2D>();
        }
    }

    void Update()
    {
        for (int i=0; i<buttons.Length; i++)
        {
            // Several overlapping buttons can all highlight, and one click presses each of them.
            if (cols[i].OverlapPoint(partyMenu.inst.GetMousePos()))
            {
                buttons[i].sprite = hl;
                if (FInput.GetMouseButtonDown(0))
                {
                    PressButton(i);
                }
            }
            else
            {
                buttons[i].sprite = reg;
            }
        }
    }

    void PressButton(int i)
    {
        // Plays the sound and flickers the sprite for any index inside the array, including index
        // 2, which has no action.
        if (i<buttons.Length)
        {
            soundPlayer.PlayFromResources("sounds/tutSucceed", 1f, 1f);
            StartCoroutine(tools.FlickerSprite(buttons[i], false));
        }
        switch (i)
        {
            case 0:
                fgm.SaveCurrent();
                break;
            case 1:
                loadingScreen.LoadLevel(-1, "saveScreen");
                break;
            case 2:
                break;
            case 3:
                loadingScreen.LoadLevel(-1, "newTitle");
                break;
        }
    }
}
