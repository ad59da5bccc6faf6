/*
 * Slides a menu border sprite between its home position and a hidden spot, fading its alpha in or
 * out with the right menu state. Update decides once per frame whether the sprite is active.
 * LateUpdate then eases the position, fades alpha and adds a small wobble.
 */
using UnityEngine;

public class misc_systemMenuBorderObj : MonoBehaviour
{

    SpriteRenderer sr;
    Vector3 home;

    float t;

    Vector2 truePos;

    float z;

    public Vector3 overrideHideVector = Vector3.zero;

    public bool forPartyMenu;
    public bool forTotemMenu;
    public bool forPostBattle;

    public bool noMove;

    private bool active;
    // Use this for initialization
    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        sr.enabled = true;

        alpha = sr.color.a;

        home = transform.localPosition;
        tools.SetAlpha(sr, 0f);

        t = Random.Range(0, 100f);

        // The sprite starts at the hidden spot, three times its home offset.
        truePos = home * 3f;

        z = transform.localPosition.z;

    }

    float alpha = 1f;

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime * 1f;

        active = false;

        // Returning here skips the menu checks below.
        if (forPostBattle && NewPostBattleScreen.active) {
            active = true;
            return;
        }

        // A general border shows with the system menu only. A party border shows only when
        // partyMenu.enabled, and a totem border only when TotemMenu.active.
        if ((systemMenu.active && !forPartyMenu && !forTotemMenu) || (partyMenu.enabled && forPartyMenu) || (forTotemMenu && TotemMenu.active))
        {
            active = true;
            
        }
    }

    void LateUpdate()
    {
        if (active)
        {
            truePos = Vector3.Lerp(truePos, home, Time.deltaTime * 12f);
            tools.MoveAlphaTo(sr, alpha, Time.deltaTime * 4f);
        }
        else
        {
            Vector3 target = home * 3f;
            if (overrideHideVector != Vector3.zero)
            {
                // A nonzero overrideHideVector replaces the hidden target with home plus that
                // offset.
                target = home + overrideHideVector;
            }

            truePos = Vector3.Lerp(truePos, target, Time.deltaTime * 12f);
            // The sprite fades out at twice the fade-in rate, 8 versus 4.
            tools.MoveAlphaTo(sr, 0, Time.deltaTime * 8f);
        }

        if (!noMove) {
            // The scaling applies to the whole wobble vector, so x swings by up to 4 and y by up
            // to 2 around truePos.
            transform.localPosition = tools.DoVector(truePos + new Vector2(Mathf.Sin(t) * 2f, Mathf.Sin(t * 1.3f + 15)) * 2f, z);
        }
    }
}
