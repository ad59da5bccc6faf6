/*
 * Pop-up damage readout scaled and pushed by its damage value. Start enlarges the object,
 * counter-scales the text, starts a rumble and fires particles. Update drifts it, eases the text
 * in with a jitter, shrinks it away and destroys it.
 */
using System;
using UnityEngine;

public class damageIndicator : MonoBehaviour
{
	private void Start()
	{
		this.text.text = this.damage.ToString();
		this.timer = 1.2f;
		this.text.transform.localScale = new Vector3(0f, 0f, 0f);
		this.textHome = this.text.transform.localPosition;
		camScript.inst.StartRumble(1f + this.damage * 2f / 3f, 0.2f + this.damage * 0.1f, 30f);
		base.transform.localScale = Vector3.one * (1f + this.damage * 0.1f);
		// s is the inverse of the root scale, so the text keeps its world size; damage 5 gives
		// root scale 1.5 and s about 0.667.
		this.s = 1f / base.transform.localScale.x;
		this.text.transform.localScale = new Vector3(this.s, this.s, this.s);
		this.velocity *= 1f + this.damage / 5f;
		for (int i = 0; i < this.blasts.Length; i++)
		{
			// Blast i emits damage minus 3i particles when that is positive; with damage 5, blasts
			// 0 and 1 emit 5 and 2, and blast 2 emits none.
			int threshold = i * 3;
			int count = this.damage - threshold;
			if (count > 0)
			{
				this.blasts[i].Emit(count);
			}
		}
	}

	private void Update()
	{
		this.timer -= Time.deltaTime;
		base.transform.position += new Vector3(this.velocity.x, this.velocity.y) * Time.deltaTime;
		// damage / 2 is integer division, so damage 5 adds 2 to the drag rate, not 2.5.
		this.velocity = Vector2.Lerp(this.velocity, Vector2.zero, Time.deltaTime * (6f + this.damage / 2));
		this.ttt -= Time.deltaTime;
		// The countdown timer also sets z, so the object moves along z as it ages.
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, this.timer);
		if (this.ttt < 0f)
		{
			this.ttt = 0.4f;
			this.bb = UnityEngine.Random.insideUnitCircle * 1.5f;
		}
		// The text grows while timer falls from 1.2 to 0.5 (0.7 s), then shrinks; the object is
		// destroyed once timer passes -1, 2.2 s after Start.
		if (this.timer > 0.5f)
		{
			this.text.transform.localScale = Vector3.Lerp(this.text.transform.localScale, Vector3.one * this.s, Time.deltaTime * 8f);
			this.text.transform.localPosition = Vector3.Lerp(this.text.transform.localPosition, this.textHome + this.bb, 5f * Time.deltaTime);
		}
		else
		{
			this.text.transform.localScale = Vector3.Lerp(this.text.transform.localScale, Vector3.zero, Time.deltaTime * 8f);
		}
		if (this.timer < -1f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public TextMesh text;

	public Vector2 velocity;

	public ParticleSystem[] blasts;

	public int damage = 5;

	private float timer;

	private Vector3 textHome;

	private Vector3 bb;

	private float s;

	private float ttt = 0.4f;
}
