/*
 * Holds one level's settings in a static instance for other code to read. A challengePlayer
 * present at Awake forces skipPreparation, and while that is set, Update clears
 * preparationsMenu.preparing every frame. Start adds a lighting engine from Resources to
 * poor-visibility levels when none exists, and applies bgColor to the main camera.
 */
using UnityEngine;

public class mapInfo : MonoBehaviour
{

    public static mapInfo inst;

    public new string name;
    public bool skipPreparation;
    public bool quietPreparation;
    public bool poorVisibility;
    public bool isBoss;
    public int goalTurns = -1;
    public int goalTurnsBalancer;
    public int goalDamage = -1;
    public int goalDamageBalancer;
    public int goalAggroTurns = -1;
    public int goalAggroTurnsBalancer;
    public bool noForfeit;
    public bool noTotems;

    public string tip = string.Empty;
    public Color bgColor = Color.white;
    public Color foliageColor = Color.clear;


    void Awake() {
        if (challengePlayer.inst != null) {
            skipPreparation = true;
        }
        inst = this;
    }



    void Start() {
       if (poorVisibility && lightingEngine.inst == null) {
            GameObject ps = Instantiate(Resources.Load("lightingEngine/lightingEngine")) as GameObject;
        }
        Camera.main.backgroundColor = bgColor;
    }

    void Update() {
        if (skipPreparation) {
            preparationsMenu.preparing = false;
        }
    }

    /// <summary>
    /// Returns false when no level info exists, so callers need no null check.
    /// </summary>
    public static bool PoorVisibility() {
        if (inst == null) {
            return false;
        }
        return inst.poorVisibility;
    }
}
