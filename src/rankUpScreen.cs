/*
 * Shows promotion choices for one party member and runs the promotion. SetCharacter fetches three
 * next classes with UpgradesForClass, builds a preview for each button and hides the unused ones.
 * Update shows stats and ability for the hovered choice, or else the selected one, and lets a
 * click select. clickToPromote shows while a choice is selected; clicking it starts IEPromote.
 * IEPromote animates the class name, promotes the stored member and refreshes the parent party
 * menu. The promoting flag blocks a second promotion meanwhile.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class rankUpScreen : MonoBehaviour
{
    public static bool active = false;
    public partyMenu parent;

    public manDrawer current;
    public manButton[] choices;

    fjob[] currentUpgrades;

    partyMember lastSet;
    public SpriteRenderer newAbility;
    public readOut jobTitle, abilityName, abilityDescription;

    public Camera overrideCam;

    float a;
    ability currentAbility;
    manButton selected;

    public menuButton clickToPromote;

    Vector3 firstPos, lastPos;

    public TextMesh newAbilityText;
    public manDrawer classUpDrawer;

    public abilityDisplay abDisplay;

    public levelUpValueViewer statViewer;

    public ParticleSystem promoteFire;

    public TextMesh bigPromotion;

    Vector3 bigHome, bigHide, bigPromotionHome;

    bool promoting;
    fjob lastJob;

    void Awake()
    {
        // choices must have at least one entry. bigHide lies 30 units left of bigPromotion's home.
        firstPos = choices[0].transform.localPosition;
        lastPos = choices[choices.Length - 1].transform.localPosition;

        bigPromotion.gameObject.SetActive(true);

        bigHome = bigPromotion.transform.localPosition;
        bigHide = bigHome + new Vector3(-30, 0, 0);

        tools.SetAlpha(bigPromotion, 0);
    }

    void OnEnable()
    {
        clickToPromote.gameObject.SetActive(false);

        promoting = false;
        SelectFirstShownChoice();

        clickToPromote.ResetClicks();
    }

    /// <summary>
    /// Selects the first choice that is shown, or none.
    /// </summary>
    void SelectFirstShownChoice()
    {
        selected = null;
        if (choices != null)
        {
            for (int i = 0; i < choices.Length; i++)
            {
                if (choices[i].gameObject.activeSelf)
                {
                    selected = choices[i];
                    break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        manButton hi = selected;
        ability ai = null;

        if (selected != null)
        {
            selected.LightUp();
        }

        // A hovered choice wins: the loop breaks on it, and an earlier selected choice's data gets
        // overwritten. Hidden buttons are skipped.
        for (int i = 0; i < choices.Length; i++)
        {
            if (!choices[i].gameObject.activeSelf)
                continue;
            choices[i].selected = selected == choices[i];
            if (choices[i].Highlighting())
            {
                hi = choices[i];

                fjob j = choices[i].current.jobType;

                statViewer.SetJob(j);
                ai = abilityPrefabs.GetAbilityFromJob(j);

                if (FInput.GetMouseButtonDown(0))
                {
                    selected = choices[i];
                }

                // The ability is used only when the lookup found one.
                if (ai != null)
                {
                    // The display name is the type name with its first letter upper-cased, and
                    // stats come from the stored member as a man.
                    ai.name = ai.GetType().ToString();
                    ai.name = ai.name.Substring(0, 1).ToUpper() + ai.name.Substring(1);
                    ai.overrideParentMan = lastSet.ToMan();
                    ai.SetStats(ai.overrideParentMan);
                }
                break;
            }
            else if (selected == choices[i])
            {
                hi = choices[i];

                fjob j = choices[i].current.jobType;
                statViewer.SetJob(j);
                ai = abilityPrefabs.GetAbilityFromJob(j);

                if (ai != null)
                {
                    ai.name = ai.GetType().ToString();
                    ai.name = ai.name.Substring(0, 1).ToUpper() + ai.name.Substring(1);
                    ai.overrideParentMan = lastSet.ToMan();
                    ai.SetStats(ai.overrideParentMan);
                }
            }
            
        }

        // Hidden during a promotion, so no second click can land.
        clickToPromote.gameObject.SetActive(selected != null && !promoting);

        if (clickToPromote.gameObject.activeSelf && clickToPromote.ClickOn())
        {
            Promote();
        }

        if (ai != null)
        {
            statViewer.gameObject.SetActive(true);
            a += Time.deltaTime * 4;

            // The display updates only when the looked-up ability is a different object from the
            // last one.
            if (ai != currentAbility)
            {
                currentAbility = ai;
                if (ai == null)
                {
                    abDisplay.SetAbility(null);

                    jobTitle.SetText(string.Empty);

                    classUpDrawer.SetMan(null);
                } else
                {
                    jobTitle.SetText(hi.current.jobType.ToString());

                    classUpDrawer.SetMan(hi.current);
                    abDisplay.SetAbility(ai);
                }
            }
        }
        else
        {
            a -= Time.deltaTime * 4;
            statViewer.gameObject.SetActive(false);
        }
    }

    void Promote()
    {
        if (promoting)
            return;
        promoting = true;
        musicPlayer.quieter = true;
        StartCoroutine(IEPromote());
    }

    /// <summary>
    /// The name slides from bigHide toward bigHome as alpha rises at 7 per second (about 0.14 s),
    /// firing promoteFire once past 0.6. After the rumble and a 0.25 s pause it slides toward
    /// bigHome2, 30 units right of home, fading at 5 per second.
    /// </summary>
    IEnumerator IEPromote()
    {
        soundPlayer.PlayFromResources("sounds/Promotion Get!");
        soundPlayer.PlayFromResources("sounds/bassHit");

        bigPromotion.text = selected.current.jobType.ToString().ToUpper();

        bigPromotion.transform.localPosition = bigHide;

        float speed = 20;

        // This local shadows the field a.
        float a = 0;

        bool played = false;
        while (a < 1)
        {
            bigPromotion.transform.localPosition = Vector3.Lerp(bigPromotion.transform.localPosition, bigHome, Time.deltaTime * 5);
            a += Time.deltaTime * 7;

            if (a > 0.6f && !played)
            {
                played = true;
                promoteFire.Play();
            }

            tools.SetAlpha(bigPromotion, a);

            yield return 1;
        }

        overrideCam.GetComponent<CamCanRumble>().doRumble(5, 0.4f);

        yield return new WaitForSeconds(0.25f);

        musicPlayer.quieter = false;

        Vector3 bigHome2 = bigHome + (bigHome - bigHide);
        while (a > 0)
        {
            bigPromotion.transform.localPosition = Vector3.Lerp(bigPromotion.transform.localPosition, bigHome2, Time.deltaTime * 5);
            a -= Time.deltaTime * 5;
            tools.SetAlpha(bigPromotion, a);

            yield return 1;
        }
        yield return new WaitForSeconds(0.1f);

        // Applied only after the animation. Clearing selected and promoting afterwards lets
        // another promotion start.
        lastSet.Promote(selected.current.jobType);

        parent.mainChar.SetPartyMember(lastSet);
        parent.RefreshChars();
        selected = null;
        promoting = false;
        clickToPromote.ResetClicks();
        clickToPromote.gameObject.SetActive(false);

        yield return true;
        yield return true;
    }

    public void SetCharacter(partyMember pm)
    {
        // Repeat calls for the character already shown, in the class already shown, are ignored.
        if (active && pm == lastSet && pm.ToMan().jobType == lastJob)
            return;
        // Ability texts are cleared before the new character's choices are built.
        newAbility.sprite = null;
        abilityName.SetText(string.Empty);
        jobTitle.SetText(string.Empty);
        abilityDescription.SetText(string.Empty);

        lastSet = pm;

        man main = pm.ToMan();
        lastJob = main.jobType;
        active = true;
        current.SetMan(main);

        // choices needs at least three buttons, one for each returned entry; a NONE entry hides
        // its button.
        currentUpgrades = UpgradesForClass(main.jobType);

        Vector3 curPos = firstPos;
        for (int i = 0; i < currentUpgrades.Length; i++)
        {
            if (currentUpgrades[i] == fjob.NONE)
            {
                choices[i].gameObject.SetActive(false);
                continue;
            }

            choices[i].gameObject.SetActive(true);

            choices[i].overrideCam = overrideCam;

            // Each preview is a fresh, nameless, randomly generated man at the member's level in
            // the upgrade class. It is then given the member's hair and skin.
            man m = new man();
            m.level = pm.level;
            m.jobType = currentUpgrades[i];

            m.noName = true;
            m.GenerateRandom = true;

            m.KickStart();

            m.hairType = main.hairType;
            m.hairColor = main.hairColor;
            m.skinColor = main.skinColor;

            choices[i].SetMan(m);
        }


        for (int i = currentUpgrades.Length; i < choices.Length; i++)
        {
            choices[i].gameObject.SetActive(false);
        }

        // A selection left on a hidden button moves to the first shown choice.
        if (selected == null || !selected.gameObject.activeSelf)
        {
            SelectFirstShownChoice();
        }
    }

    /// <summary>
    /// Finds the level-up table cell holding jobType's name and reads three cells in the row eight
    /// below, starting at that column. Example: a match at [4, 2] gives cells [4, 10], [5, 10] and
    /// [6, 10]. NONE, values above 14 or a missing table give three NONE.
    /// </summary>
    public static fjob[] UpgradesForClass(fjob jobType)
    {
        string[,] lvsV = fgm.GetLevelUpValues();
        if (jobType == fjob.NONE || (int)jobType > 14 || lvsV == null)
        {
            return new fjob[3] { fjob.NONE, fjob.NONE, fjob.NONE };
        }

        int oX = -1;
        int oY = -1;
        // loop through array to find the class string
        for (int y = 0; y < lvsV.GetLength(1); y++)
        {
            // If the name appears more than once, the last match in scan order (y outer, x inner)
            // is used.
            for (int x = 0; x < lvsV.GetLength(0); x++)
            {
                if (lvsV[x, y] != null && lvsV[x, y].Equals(jobType.ToString()))
                {
                    // if we find it, that's where we center our list
                    oX = x;
                    oY = y;
                }
            }
        }

        // grab 3 jobs, translate them to fjob enum strings, constructing a list

        fjob[] result = new fjob[3];
        for (int i = 0; i < 3; i++)
        {
            // A cell that does not parse as an fjob name becomes NONE. This includes null cells,
            // whose ArgumentNullException is an ArgumentException.
            try
            {
                string s = lvsV[oX + i, oY + 8];
                result[i] = (fjob)System.Enum.Parse(typeof(fjob), lvsV[oX + i, oY + 8]);
            }
            catch (System.ArgumentException)
            {
                result[i] = fjob.NONE;
            }
        }

        return result;
    }
}
