/*
 * Picks a random line for an enemy that has spotted something: SpottedPhrase passes a fixed list
 * of six phrases to RandomPhrase, which returns one of them at random.
 */
using UnityEngine;

public class Language : MonoBehaviour
{
    public static string SpottedPhrase()
    {
        string[] enemyPhrases = new string[6]
        {
            "Combatant!", "I see something!", "Engaging!", "Contact!", "Stop there!", "Retaliating!"
        };

        return RandomPhrase(enemyPhrases);
    }

    public static string RandomPhrase(string[] phrases)
    {
        // The integer overload of Random.Range excludes its maximum, so the index runs from 0 to
        // Length-1 and every entry can be picked.
        return phrases[Random.Range(0, phrases.Length)];
    }
}
