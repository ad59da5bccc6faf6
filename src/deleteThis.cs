/*
 * Destroys its own game object immediately on Start, in edit mode as well as play mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class deleteThis : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	private void Update()
	{
	}
}
