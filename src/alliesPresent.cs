/*
 * Builds player-team units from characters. SpawnAlly first looks the character up in the current
 * save's caravan. When it finds one, it defers to SpawnPartyMember, which copies the saved level,
 * job, equipment and stats; otherwise it generates a fresh random character at the given level.
 * Either path reuses an existing unit when one is passed, or instantiates the shared unit prefab,
 * then places the unit, sets its home and puts it on team 0. The scene instance is registered in
 * Awake, spawns its configured allies at its spawn points in Start, and records generated ones so
 * Followers can return them.
 */
using UnityEngine;

public class alliesPresent : MonoBehaviour
{
    public static unit SpawnPartyMember(partyMember pm, Vector2 point, bool facingUp = true, bool facingLeft = false, unit existing = null)
    {
        man m = new man();
        m.level = pm.level;
        m.noName = true;
        m.GenerateRandom = true;
        m.currentCharacter = pm.character;
        m.jobType = pm.job;
        m.previousJobs = pm.prevJobs;
        // Equipment and stats are assigned after KickStart, so the saved values are the ones left
        // on the character.
        m.KickStart();
        m.currentWeapon = pm.currentWeapon;
        m.currentAccessory = pm.currentAccessory;
        m.currentConsumable = pm.currentConsumable;
        m.SetStats(pm.level, pm.experience, pm.vitality, pm.strength, pm.defense, pm.speed, pm.range);

        unit u = null;
        if (existing != null)
        {
            u = existing;
        }
        else
        {
            u = ((GameObject)Instantiate(abilityPrefabs.inst.unitObject)).GetComponent<unit>();
        }

        u.repMan = m;
        u.transform.position = point;
        u.truePos = point;
        u.SetHome(u.truePos);
        u.team = 0;
        u.facingUp = facingUp;
        u.facingLeft = facingLeft;
        // The final position is rounded with the y coordinate times 0.01 passed as the second
        // argument; for y = 200 that argument is 2.
        u.transform.position = tools.RoundVector(u.truePos, u.truePos.y * 0.01f);

        return u;
    }

    public static unit SpawnAlly(flamChar fc, Vector2 point, int level = 15, bool facingUp = true, bool facingLeft = false, bool addToList = true, unit existing = null)
    {

        if (fgm.inst != null)
        {
            partyMember pm = fgm.inst.currentSave.saveCaravan.CallPartyMember(fc);
            // A saved party member takes priority, and that path neither uses the level argument
            // nor records the character in alliesInstanced.
            if (pm != null)
            {
                return SpawnPartyMember(pm, point, facingUp, facingLeft, existing);
            }
        }
        
        man m = new man();
        m.level = level;
        m.noName = true;
        m.GenerateRandom = true;
        m.currentCharacter = fc;
        m.KickStart();
        // Only generated characters are recorded, into the fixed-size array created in Awake.
        if (addToList && inst != null)
        {
            inst.alliesInstanced[inst.numAllies] = m;
            inst.numAllies++;
        }
        unit u = null;
        if (existing != null)
        {
            u = existing;
        }
        else
        {
            u = ((GameObject)Instantiate(abilityPrefabs.inst.unitObject)).GetComponent<unit>();
        }
        u.repMan = m;
        u.transform.position = point;
        u.truePos = point;
        u.SetHome(u.truePos);
        u.team = 0;

        u.facingUp = facingUp;
        u.facingLeft = facingLeft;
        return u;
    }

    public flamChar[] allies;
    public Transform[] spawnPoints;
    public int defaultLevel = 10;

    public man[] alliesInstanced;
    public int numAllies;

    public bool facingUp;
    public bool facingLeft;

    public static alliesPresent inst;

    void Awake()
    {
        inst = this;
        numAllies = 0;
        // Fifteen slots; numAllies counts the filled prefix that Followers copies.
        alliesInstanced = new man[15];
    }

    // Use this for initialization
    void Start()
    {
        // Loops over spawnPoints, so allies needs at least as many entries as there are spawn
        // points.
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            SpawnAlly(allies[i], spawnPoints[i].position, defaultLevel, facingUp, facingLeft);
        }
    }

    public man[] Followers()
    {
        // Returns a new array of exactly numAllies entries, so callers never see the empty
        // trailing slots.
        man[] theseMen = new man[numAllies];

        for (int i = 0; i < numAllies; i++)
        {
            theseMen[i] = alliesInstanced[i];
        }

        return theseMen;
        
    }
}
