/*
 * Waits framesToDelay frames after Start, two by default, then activates each object in
 * toEnableOnStart.
 */
using System.Collections;
using UnityEngine;

public class delayEnable : MonoBehaviour
{
	private void Start()
	{
		base.StartCoroutine(this.DoStart());
	}

	public IEnumerator DoStart()
	{
		while (this.framesToDelay > 0)
		{
			// Decrements the field itself, so the delay is used up.
			this.framesToDelay--;
			yield return true;
		}
		for (int i = 0; i < this.toEnableOnStart.Length; i++)
		{
			this.toEnableOnStart[i].SetActive(true);
		}
		yield break;
	}

	private void Update()
	{
	}

	public GameObject[] toEnableOnStart;

	public int framesToDelay = 2;
}
