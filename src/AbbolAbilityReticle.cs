/*
 * Keeps a reticle at the mouse's world position from spawn until the first left-button release,
 * then leaves it in place.
 */
using UnityEngine;

public class AbbolAbilityReticle : MonoBehaviour
{
	private radialReticle rr;

	public float radius = 24f;

	private bool dragging = true;

	private void Awake()
	{
		this.rr = base.GetComponentInChildren<radialReticle>();
	}

	private void Start()
	{
		this.dragging = true;
		Vector2 pointWorld = camScript.GetMousePos();
		base.transform.position = pointWorld;
	}

	private void Update()
	{
		if (this.dragging)
		{
			Vector2 pointWorld = camScript.GetMousePos();
			base.transform.position = pointWorld;
		}
		// The release check runs after the move, so the reticle still follows on the release
		// frame.
		if (FInput.GetMouseButtonUp(0))
		{
			this.dragging = false;
		}
	}
}
