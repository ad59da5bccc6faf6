/*
 * Maps each difficulty setting to its player-facing description and reports whether the current
 * save's difficulty gives units a last chance instead of immediate death.
 */
using UnityEngine;

public class Difficulty : MonoBehaviour
{
    public enum Type
    {
        /// <summary>
        /// Mild is pinned at -1, so the others count up from zero: Standard 0, Tough 1, Cruel 2,
        /// Savage 3.
        /// </summary>
        Mild = -1,
        Standard,
        Tough,
        Cruel,
        Savage
    }

    public static string GetDescription(Type t)
    {
        switch(t)
        {
            case Type.Mild: return "Standard enemy difficulty.\nYour units will receive a 'last chance' instead of dying immediately.";
            case Type.Standard: return "Standard enemy difficulty.";
            case Type.Tough: return "Some levels feature more difficulty enemy types/layouts.\nBleed occurs more quickly.";
            case Type.Cruel: return "Tough-style enemy behavior/layouts/bleed. \nDead allies are unavailable for the next mission.";
            case Type.Savage: return "Tough-style enemy behavior/layouts/bleed.\nDead allies are unavailable for the remainder of the game.";
        }
        // Any value outside the five named settings falls through to an empty description.
        return string.Empty;
    }

    public static bool LastChanceAvailable()
    {
        // Only Mild grants the last chance; every other setting returns false.
        return fgm.CurrentSave().difficulty == Type.Mild;
    }
}
