/*
 * Holds two inspector-set speech timing values in milliseconds; no logic.
 */
using UnityEngine;

public class CharacterVoice : MonoBehaviour {
    public float timeBetweenSayMS = 90;
    public float timePerCharMS = 45f;
}
