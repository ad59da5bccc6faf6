/*
 * Controls three trails: at Start the first two are switched off when any obstacle lies within 6
 * units and the third is cleared, and ClearAll clears all three.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class spawnerBlipEffect : MonoBehaviour
{
	public TrailRenderer trail1;

	public TrailRenderer trail2;

	public TrailRenderer trail3;

	private float t = 1f;

	private Vector3 lastViable;

	private bool inCollider;

	private bool fff;

	private float timeInCollider;

	private float ft;

	private void Start()
	{
		bool nearObstacle = Physics2D.OverlapCircle(base.transform.position, 6f, abilityPrefabs.inst.obstMask) != null;
		trail1.enabled = !nearObstacle;
		trail2.enabled = !nearObstacle;
		trail3.Clear();
		lastViable = base.transform.position;
	}

	private void LateUpdate()
	{
	}

	public void ClearAll()
	{
		trail1.Clear();
		trail2.Clear();
		trail3.Clear();
	}
}
