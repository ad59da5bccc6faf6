/*
 * Holds the object's world z at the z field after each frame's updates.
 */
using UnityEngine;

public class maintainZ : MonoBehaviour
{
	private void Start()
	{
	}

	private void LateUpdate()
	{
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, this.z);
	}

	public float z;
}
