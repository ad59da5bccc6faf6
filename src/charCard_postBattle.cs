/*
 * Drives a post-battle character card. SetMan snapshots a man's stats into the text fields.
 * AddExperience, run as a coroutine, fills the experience bar at an accelerating rate with
 * rising-pitch beeps and calls LevelUp each time the bar passes ExperienceToLevel. Update redraws
 * the bar from displayExp; when it sees the level change, it flashes the card and re-reads all
 * stats.
 */
using System . Collections;
using System . Collections . Generic;
using UnityEngine;

public class charCard_postBattle : MonoBehaviour {
    public man current;
    public manDrawer drawer;
    public anim2D flashUpdate;
    public TextMesh vit;
    public TextMesh str;
    public TextMesh def;
    public TextMesh spd;
    public TextMesh rng;
    public TextMesh lvl;
    public TextMesh ex;
    public TextMesh name;
    public SpriteRenderer bottomHalf;

    public SpriteRenderer expBar;
    public SpriteRenderer expBorder;
    public AudioClip boopSound;
    Color expCol;

    float displayExp;

    int prevVit;
    int prevStr;
    int prevDef;
    int prevSpd;
    int prevRng;
    int prevLvl;
    int prevEx;

    public void SetMan (man m, Color c) {
        // The bar's colour at this point is kept and restored when AddExperience ends.
        expCol = expBar.color;
        current = m;
        prevVit = m.vitality;
        prevStr = m.strength;
        prevDef = m.defense;
        prevSpd = m.speed;
        prevRng = m.range;
        prevLvl = m.level;
        prevEx = m.experience;
        drawer.SetMan (m);
        drawer.SetColor (c);
        // displayExp is the animated value; current.experience is written back only when
        // AddExperience finishes.
        displayExp = current.experience;

        float exp = 0.1f;
        Color altColor = new Color (Mathf.Pow (c.r, exp) / 5f, Mathf.Pow (c.g, exp) / 5f, Mathf.Pow (c.b, exp) / 5f, 1.0f);

        vit.text = prevVit.ToString ();
        str.text = prevStr.ToString ();
        def.text = prevDef.ToString ();
        spd.text = prevSpd.ToString ();
        rng.text = prevRng.ToString ();
        lvl.text = prevLvl.ToString ();
        ex.text = prevEx.ToString () + "/100";
        name.text = current.lastName.ToUpper ();

        // Card beeps play 0.25 louder than the soundPlayer volume.
        this.GetComponent<AudioSource> ().volume = soundPlayer.GetVolume () + 0.25f;

    }

    public bool previewDebug;
    // Update is called once per frame
    void Update () {
        // Inspector toggle that fills the card once with a random level 7 Soldier and then
        // switches itself off.
        if (previewDebug) {
            previewDebug = false;
            man m = new man ();
            m.level = 7;
            m.jobType = fjob.Soldier;
            m.GenerateRandom = true;
            m.KickStart ();
            SetMan (m, manager.GetTeamColor (0));
        }
        lvl.text = current.level.ToString ();
        // A level change, such as one from LevelUp in AddExperience, restarts the flash animation
        // at frame 0 and re-reads every stat.
        if (current.level != prevLvl) {
            prevLvl = current.level;
            flashUpdate.currentFrame = 0;
            flashUpdate.animating = true;

            man m = current;
            prevVit = m.vitality;
            prevStr = m.strength;
            prevDef = m.defense;
            prevSpd = m.speed;
            prevRng = m.range;
            prevLvl = m.level;
            prevEx = m.experience;
            vit.text = prevVit.ToString ();
            str.text = prevStr.ToString ();
            def.text = prevDef.ToString ();
            spd.text = prevSpd.ToString ();
            rng.text = prevRng.ToString ();
            lvl.text = prevLvl.ToString ();
            ex.text = prevEx.ToString () + "";
        }
        // Blanks the experience text every frame, after any write above.
        ex.text = string.Empty;

        // Height steps in half units from the ratio displayExp / ExperienceToLevel: at 0.5 it is
        // floor(14.5) / 2 = 7, with the bar placed at y = -24 + 7.5 = -16.5.
        expBar.transform.localScale = new Vector3 (5, Mathf.FloorToInt (29f * (displayExp / current.ExperienceToLevel ())) / 2f, 1f);
        expBar.transform.localPosition = new Vector3 (-9, -24f + 15f * (displayExp / current.ExperienceToLevel ()), -10f);
    }

    public IEnumerator AddExperience (int exp, Vector3 drawerPosition) {
        float expLeft = exp;
        // Beep timer: the first beep comes after 0.07 s and then every 0.14 s, pitched from 1 at
        // an empty bar up to 4 at a full one.
        float t = 0.07f;
        // Fill rate per second, starting at 10 and growing by 100 each second; once it passes
        // ExperienceToLevel it is set to 1.5 times that.
        float change = 10;
        bool boop = false;
        while (expLeft > 0) {
            t -= Time .deltaTime;
            if (t < 0) {
                t += 0.14f;
                boop = true;
            }
            if (boop) {
                GetComponent<AudioSource> ().pitch = 1 + 3f * (displayExp / current.ExperienceToLevel ());
                GetComponent<AudioSource> ().PlayOneShot (boopSound);
                boop = false;
            }

            yield return true;
            change += Time.deltaTime * 100f;
            if (change > current.ExperienceToLevel ()) {
                change = current.ExperienceToLevel () * 1.5f;
            }
            // Each frame moves change * deltaTime, or just the remainder when less is left, so
            // exactly exp is added; for example, 5 left at 120 per second with a 0.05 s step moves
            // 5, not 6.
            if (expLeft > change * Time.deltaTime) {
                displayExp += change * Time.deltaTime;
                expLeft -= change * Time.deltaTime;
            } else {
                displayExp += expLeft;
                expLeft = 0;
            }
            // At most one level is taken per frame, after a one-frame pause, and leftover
            // experience carries into the next level.
            if (displayExp > current.ExperienceToLevel ()) {
                yield return true;
                displayExp -= current.ExperienceToLevel ();
                current.LevelUp ();
                soundPlayer.PlaySound (26);
            }
        }

        current.experience = Mathf.RoundToInt (displayExp);
        expBar.color = expCol;
        expBorder.color = expCol;
    }
}
