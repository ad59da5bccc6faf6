using UnityEngine;

public class staticUnit : MonoBehaviour
{
	public float recoveryTimer;

	public static staticUnit inst;

	private void Awake()
	{
		inst = this;
	}

	private void FixedUpdate()
	{
		// A shared countdown that restarts at 0.3 s each time it expires.
		recoveryTimer -= unit.fdt();
		if (recoveryTimer <= 0f)
		{
			recoveryTimer = 0.3f;
		}
	}

	public static float RecoveryTimer()
	{
		return inst.recoveryTimer;
	}
}
