/*
 * On a win, adds every configured character missing from the caravan as a new party member at its
 * set level and also registers it as a follower. The static OnWin does nothing until an instance
 * has run Awake.
 */
using UnityEngine;

public class assureCharacterJoin : MonoBehaviour
{
    public static assureCharacterJoin inst;
    [System.Serializable]
    public class assuredCharacter
    {
        public flamChar character;
        public int level;
    }

    public assuredCharacter[] characters;

    private void Awake()
    {
        inst = this;
    }

    public static void OnWin()
    {
        if (inst == null)
        {
            return;
        }
        inst.OnWinLocal();
    }

    public void OnWinLocal()
    {
        for (int i=0;i<characters.Length;i++)
        {
            if (!fgm.GetCaravan().HasPartyMember(characters[i].character))
            {
                // Each missing character is built with random generation at the configured level
                // and kick-started before it joins the caravan and followers.
                man mn = new man();
                mn.currentCharacter = characters[i].character;
                mn.level = characters[i].level;
                mn.GenerateRandom = true;
                mn.KickStart();
                fgm.GetCaravan().AddPartyMember(mn);
                spawnAllies.inst.AddToFollowers(mn);
            }
        }
    }
}
