/*
 * Registers itself in inst on Awake; Active reports whether a registered instance still exists.
 */
using UnityEngine;

public class AbbolMap : MonoBehaviour
{
	private void Awake()
	{
		AbbolMap.inst = this;
	}

	private void Start()
	{
	}

	public static bool Active()
	{
		return AbbolMap.inst != null && AbbolMap.inst.gameObject != null;
	}

	public static AbbolMap inst;
}
