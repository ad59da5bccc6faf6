/*
 * Shows the selected party member in detail: level, name, job, experience, portrait, description
 * tooltip, equipped items and stats. SetPartyMember fills everything from a man built from the
 * member. Update then moves the background colour toward the hair colour and the stat counters
 * toward their values each frame. RefreshItems updates the three item slots again after equipment
 * changes, optionally reloading one sprite.
 */
using UnityEngine;

public class partyMenuMainCharDisplay : MonoBehaviour
{
    public TextMesh level;
    public TextMesh name;
    public TextMesh job;
    public SpriteRenderer[] items;
    public dialogue_speaker mainChar;
    public SpriteRenderer backColorer;
    public TextMesh hp, str, def, spd, rng;
    /// <summary>
    /// Displayed stat values that Update moves toward those of current; they start at 0, so the
    /// first display counts up.
    /// </summary>
    float ihp, istr, idef, ispd, irng;
    Color hColor = Color.white;
    man current;
    public string levelPrefix="LEVEL ";
    public partyMember currentPM;
    public Color[] jobRankColors;
    public ExperienceDisplay expDisplay;
    flamChar prevChar = flamChar.None;
    fjob prevJob;

    private void Start()
    {
        // The portrait fade is set to 0.08 s here, and each SetPartyMember call sets it to 0.06 s.
        mainChar.SetFadeTransitionTime(0.08f);
    }

    public void SetPartyMember(partyMember pm)
    {
        currentPM = pm;
        mainChar.SetFadeTransitionTime(0.06f);
        current = pm.ToMan();
        level.text = levelPrefix + pm.level.ToString();
        name.GetComponent<readOut>().SetText(pm.character.ToString());
        this.job.GetComponent<readOut>().SetText(pm.job.ToString());
        if (expDisplay != null)
        {
            expDisplay.Set(pm.experience, current.ExperienceToLevel());
        }
        mainChar.SwitchRtn(pm.character);
        // The background colour fades toward this value in Update.
        hColor = current.hairColor;
        mainChar.GetComponent<menuMouseOver>().defaultText = pm.character.ToString() + "\n"+GetCharDescription(pm.character);

        // The job label colour is picked by the number of earlier jobs: none or null uses index 0,
        // and 2 earlier jobs use index 2. The array needs more entries than the largest count that
        // occurs, though the guard only checks for more than one.
        if (jobRankColors!=null && jobRankColors.Length>1)
        {
            if (current.previousJobs == null)
            {
                this.job.color = jobRankColors[0];
            }
            else
            {
                this.job.color = jobRankColors[current.previousJobs.Length];
            }
        }

        // Empty slots hide their renderer; filled slots reactivate the object, load the item
        // sprite and show it.
        if (pm.currentWeapon == null)
        {
            items[0].enabled = false;
        }
        else
        {
            items[0].gameObject.SetActive(true);
            items[0].sprite = pm.currentWeapon.FindSprite();
            items[0].enabled = true;
        }
        if (pm.currentAccessory == null)
        {
            items[1].enabled = false;
        }
        else
        {
            items[1].gameObject.SetActive(true);
            items[1].sprite = pm.currentAccessory.FindSprite();
            items[1].enabled = true;
        }
        if (pm.currentConsumable == null)
        {
            items[2].enabled = false;
        }
        else
        {
            items[2].gameObject.SetActive(true);
            items[2].sprite = pm.currentConsumable.FindSprite();
            items[2].enabled = true;
        }
    }

    /// <summary>
    /// Re-reads currentPM, so SetPartyMember must have run first. ind limits which sprite is
    /// reloaded: -1 reloads all three, while 0, 1 or 2 reload only that slot. Visibility is always
    /// refreshed.
    /// </summary>
    public void RefreshItems(int ind=-1)
    {
        partyMember pm = currentPM;
        if (pm.currentWeapon == null)
        {
            items[0].enabled = false;
        }
        else
        {
            items[0].gameObject.SetActive(true);
            items[0].enabled = true;
            if (ind == -1 || ind == 0)
            {
                items[0].sprite = pm.currentWeapon.FindSprite();
            }
        }
        if (pm.currentAccessory == null)
        {
            items[1].enabled = false;
        }
        else
        {
            items[1].gameObject.SetActive(true);
            items[1].enabled = true;
            if (ind == -1 || ind == 1)
            {
                items[1].sprite = pm.currentAccessory.FindSprite();
            }
        }
        if (pm.currentConsumable == null)
        {
            items[2].enabled = false;
        }
        else
        {
            items[2].gameObject.SetActive(true);
            if (ind == -1 || ind == 2)
            {
                items[2].sprite = pm.currentConsumable.FindSprite();
            }
            items[2].enabled = true;
        }
    }

    /// <summary>
    /// Returns a one-line tooltip for each named character, and a single space for any other value.
    /// </summary>
    public static string GetCharDescription(flamChar fc)
    {
        switch (fc)
        {
            case flamChar.Logan:
                return "Soldier from the capital. Appreciates a good hike.";
            case flamChar.Arberine:
                return "Hunter from the forest. Often found sitting in trees.";
            case flamChar.Hommel:
                return "Traveling swordsman. Often drinks on the job.";
            case flamChar.Mott:
                return "Apprentice doctor. Pacifism questionable.";
            case flamChar.Deliah:
                return "Soldier from the forest. Apprentice smith.";
            case flamChar.Bazu:
                return "Warrior from the plains. May or may not be a ram.";
            case flamChar.Roland:
                return "Sigian archer. Perpetually exhausted.";
            case flamChar.Petra:
                return "Thief and smuggler. Avoiding her family in the capital.";
            case flamChar.Senken:
                return "Scout from the forest. Overly confident.";
            default:
                return " ";
        }
    }

    private void Update()
    {
        // Does nothing until a party member has been set.
        if (current==null)
        {
            return;
        }
        // Moves a fraction of Time.deltaTime * 8 toward the hair colour each frame, about 0.13 of
        // the remaining gap at 60 frames per second.
        backColorer.color = Color.Lerp(backColorer.color, hColor, Time.deltaTime * 8f);

        // Each stat advances through tools.FloatMoveTo with a step of Time.deltaTime * 70, about
        // 1.17 at 60 frames per second.
        ihp = tools.FloatMoveTo(ihp, current.vitality, Time.deltaTime * 70f);
        istr = tools.FloatMoveTo(istr, current.strength, Time.deltaTime * 70f);
        idef = tools.FloatMoveTo(idef, current.defense, Time.deltaTime * 70f);
        ispd = tools.FloatMoveTo(ispd, current.speed, Time.deltaTime * 70f);
        irng = tools.FloatMoveTo(irng, current.range, Time.deltaTime * 70f);

        // The labels show the integer part of the displayed values.
        hp.text=((int)ihp).ToString();
        str.text = ((int)istr).ToString();
        def.text = ((int)idef).ToString();
        spd.text = ((int)ispd).ToString();
        rng.text = ((int)irng).ToString();
        
        prevChar = current.currentCharacter;
        prevJob = current.jobType;
    }
}
