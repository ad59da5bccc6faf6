/*
 * Makes the referenced gruntAI passive once, when the object starts.
 */
using UnityEngine;

public class makeUnitPassive : MonoBehaviour
{
	private void Start()
	{
		this.ai.passive = true;
	}

	private void Update()
	{
	}

	public gruntAI ai;
}
