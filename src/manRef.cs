/*
 * Builds refMan from inspector fields when Start calls DoStart, so values set earlier, such as by
 * ManRandomizer's Awake, are the ones copied. With an overrideCharacter, the man gets that
 * character and GenerateRandom before KickStart, and a custom torso applies only with
 * customTorsoOverridesCharacter set; otherwise hair and skin come from these fields.
 */
using UnityEngine;

public class manRef : MonoBehaviour {
    public string name;
    public fjob job;
    public string customTorso;
    public int hairType;
    public Color hairColor;
    public Color skinColor;
    public man refMan;
    public int extraHeight;
    public bool customTorsoOverridesCharacter = false;
    public flamChar overrideCharacter = flamChar.None;
	// Use this for initialization
	void Start () 
    {
        DoStart();
	}

    public void DoStart()
    {
        refMan = new man();
        refMan.extraHeight = extraHeight;
        refMan.firstName = this.name;
        refMan.jobType = this.job;
        if (overrideCharacter != flamChar.None)
        {
            refMan.currentCharacter = overrideCharacter;
            refMan.GenerateRandom = true;

            refMan.KickStart();

            if (customTorsoOverridesCharacter && customTorso != "")
            {
                Sprite[] s = Resources.LoadAll<Sprite>("bodySets/customTorso/" + customTorso);

                // A custom torso needs at least two sprites in that folder: the first becomes the
                // front, the second the back.
                if (s != null && s.Length > 1)
                {
                    refMan.customFront = s[0];
                    refMan.customBack = s[1];
                }
            }
        }
        else
        {
            refMan.hairType = this.hairType;
            refMan.hairColor = this.hairColor;
            refMan.skinColor = this.skinColor;
            refMan.KickStart();

            if (customTorso != "")
            {
                Sprite[] s = Resources.LoadAll<Sprite>("bodySets/customTorso/" + customTorso);

                if (s != null && s.Length > 1)
                {
                    refMan.customFront = s[0];
                    refMan.customBack = s[1];
                }
            }
        }
    }
}
