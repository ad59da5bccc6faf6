/*
 * Scrolling warning banner whose text and banner alpha fade in or out over a quarter second as the
 * instance's enabled field changes. A coroutine meanwhile eases the banner color from col1 to col2
 * and back, one second each way, forever.
 */
using System.Collections;
using UnityEngine;

public class dangerWarning : MonoBehaviour
{
	private void Awake()
	{
		// The original text color is kept before any clearing so Update can reapply its RGB with
		// the fading alpha.
		this.textCol = this.text.color;
		dangerWarning.inst = this;
		// enabled is this class's own field, which hides the component's enabled property; when it
		// starts false the warning begins fully transparent.
		if (!this.enabled)
		{
			this.text.color = Color.clear;
			this.banner.color = Color.clear;
			this.a = 0f;
		}
	}

	private void Start()
	{
		base.StartCoroutine(this.warningRoutine());
	}

	private void Update()
	{
		if (this.enabled)
		{
			this.a += Time.deltaTime * 4f;
		}
		else
		{
			this.a -= Time.deltaTime * 4f;
		}
		if (this.a > 1f)
		{
			this.a = 1f;
		}
		if (this.a < 0f)
		{
			this.a = 0f;
		}
		this.text.color = new Color(this.textCol.r, this.textCol.g, this.textCol.b, this.a);
		base.transform.Translate(new Vector3(-24f * Time.deltaTime, 0f, 0f));
		// Scrolls left at 24 units per second and jumps right by twice offset once past -offset,
		// so with offset 192 it loops between -192 and 192.
		if (base.transform.position.x < -this.offset)
		{
			base.transform.Translate(new Vector3(this.offset * 2f, 0f, 0f));
		}
	}

	private IEnumerator warningRoutine()
	{
		for (;;)
		{
			float t = 0f;
			while (t < 1f)
			{
				t += Time.deltaTime;
				this.banner.color = new Color(Mathf.SmoothStep(this.col1.r, this.col2.r, t), Mathf.SmoothStep(this.col1.g, this.col2.g, t), Mathf.SmoothStep(this.col1.b, this.col2.b, t), this.a);
				yield return 1;
			}
			t = 0f;
			while (t < 1f)
			{
				t += Time.deltaTime;
				this.banner.color = new Color(Mathf.SmoothStep(this.col2.r, this.col1.r, t), Mathf.SmoothStep(this.col2.g, this.col1.g, t), Mathf.SmoothStep(this.col2.b, this.col1.b, t), this.a);
				yield return 1;
			}
		}
	}

	public float offset = 192f;

	public Color col1 = Color.white;

	public Color col2 = Color.white;

	public SpriteRenderer banner;

	public TextMesh text;

	public static dangerWarning inst;

	public bool enabled;

	private Color textCol;

	private float a;
}
