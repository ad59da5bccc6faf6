using System;
using UnityEngine;

/// <summary>
/// Has no fields or behaviour; the component does nothing beyond being present.
/// </summary>
[Serializable]
public class statepacket : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
