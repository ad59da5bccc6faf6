using UnityEngine;

public class stage : MonoBehaviour
{
	public int visibility;

	public static stage inst;

	private void Awake()
	{
		inst = this;
	}

	/// <summary>
	/// Needs a stage instance whose Awake has already run.
	/// </summary>
	public static int GetVisibility()
	{
		return inst.visibility;
	}
}
