using System;
using UnityEngine;

[Serializable]
public class statCardName : MonoBehaviour
{
	public string first;

	public string last;

	private void Start()
	{
		GetComponent<TextMesh>().text = first + "\n\n" + last;
	}

	public void SetName(string f)
	{
		// Shows only the first name, replacing the two-line layout set in Start.
		first = f;
		GetComponent<TextMesh>().text = first;
	}
}
