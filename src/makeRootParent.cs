/*
 * Reparents the object directly under its hierarchy root at start.
 */
using UnityEngine;

public class makeRootParent : MonoBehaviour
{
	private void Start()
	{
		if (base.transform.root != null)
		{
			base.transform.parent = base.transform.root;
		}
	}

	private void Update()
	{
	}
}
