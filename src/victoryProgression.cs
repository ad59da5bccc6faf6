/*
 * Holds per-scene settings (map location changes, a player position override that defaults to -1,
 * and a peaceful flag), reachable through the static inst set in Awake.
 */
using UnityEngine;

public class victoryProgression : MonoBehaviour
{
    public int percentAdd;

    public static victoryProgression inst;

    public changeToMap[] changes;

    [System.Serializable]
    public class changeToMap
    {
        public int locationNum;
        public locationState newState;
    }

    public int playerPositionOverride = -1;

    public bool makePeaceful = true;

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Copies each follower's stats into the current save's caravan. It passes the matching
    /// followersUnits entry when one exists at that index, and the follower alone otherwise. It
    /// does nothing unless both fgm.inst and spawnAllies.inst are set.
    /// </summary>
    public static void IncorporateChanges()
    {
        if(fgm.inst == null || spawnAllies.inst == null)
        {
            return;
        }

        for(int i =0; i < spawnAllies.followers.Count; i++)
        {
            if(spawnAllies.followersUnits != null && i < spawnAllies.followersUnits.Count)
            {
                fgm.inst.currentSave.saveCaravan.IncorporateAllyStats(spawnAllies.followers[i], spawnAllies.followersUnits[i]);
            }
            else
            {
                fgm.inst.currentSave.saveCaravan.IncorporateAllyStats(spawnAllies.followers[i]);
            }

        }
    }
}
