using System.Collections;
using UnityEngine;

public class spottedIcon : MonoBehaviour
{
	private static float knockUp = 90f;

	public unit spotted;

	public unit parent;

	private SpriteRenderer sr;

	private LineRenderer lr;

	private IEnumerator current;

	private void Start()
	{
		// Detached so LateUpdate can place it above the parent without inheriting the parent's
		// rotation or scale.
		base.transform.parent = null;
		sr = GetComponent<SpriteRenderer>();
		lr = GetComponent<LineRenderer>();
		current = DoIt();
		parent.AddKnockUpVelocity(knockUp);
	}

	private void Update()
	{
		// The coroutine is stepped by hand once per Update instead of through StartCoroutine.
		current.MoveNext();
	}

	private void LateUpdate()
	{
		// Goes with its parent. A dead but existing parent is still followed for this last frame.
		if (parent == null || parent.Dead())
		{
			Object.Destroy(base.gameObject);
			if (parent == null)
			{
				return;
			}
		}
		base.transform.position = parent.transform.position + new Vector3(0f, 12f, -15f);
	}

	private IEnumerator DoIt()
	{
		float timer = 0f;
		// With no spotted unit the sequence ends at once, and the icon stays until its parent
		// dies.
		if (spotted == null)
		{
			yield break;
		}
		// The timer runs from 0 to π at 4 per second, about 0.79 s. Alpha and line width follow
		// its sine, rising and then falling back to zero.
		while (timer < Mathf.PI)
		{
			// The line's far end points toward the spotted unit, 24 units away.
			lr.SetPosition(1, (spotted.transform.position - base.transform.position).normalized * 24f);
			yield return 1;
			timer += Time.deltaTime * 4f;
			sr.color = new Color(1f, 1f, 1f, Mathf.Sin(timer));
			lr.SetWidth(Mathf.Sin(timer) * 3f, 0f);
		}
		Object.Destroy(base.gameObject);
	}
}
