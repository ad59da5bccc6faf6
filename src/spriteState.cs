using System;
using UnityEngine;

[Serializable]
public class spriteState : MonoBehaviour
{
	public Sprite[] states;

	public void SetState(int state)
	{
		// The state must be a valid index into states.
		GetComponent<SpriteRenderer>().sprite = states[state];
	}
}
