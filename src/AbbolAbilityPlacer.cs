/*
 * A placer follows the mouse after a slot spawns it, with a small effect orbiting it. On drop it
 * turns its UI position into main-camera world space, spawns four parry effects stacked upward and
 * a TimedBattleEffect carrying the power and slot, and counts a use on the slot. It then shakes
 * the cameras, plays a sound and destroys itself. The static dragged field marks the live placer
 * so slots suppress hover. onClickOff picks drop on release (true) or on the next press (false).
 */
using System;
using UnityEngine;

public class AbbolAbilityPlacer : MonoBehaviour
{
	private float t;

	public GameObject lilEffect;

	public string power = string.Empty;

	private float lt;

	public bool onClickOff = true;

	private bool dragging;

	private float z;

	private Vector3 lv = Vector3.zero;

	public AbbolAbility parent;

	public static AbbolAbilityPlacer dragged;

	private float at;

	private void Start()
	{
		this.dragging = true;
		AbbolAbilityPlacer.dragged = this;
		this.lv += new Vector3(0f, 0f, 5f);
		this.z = base.transform.position.z;
	}

	private void Update()
	{
		if (this.dragging)
		{
			this.at += Time.deltaTime;
			// t climbs from 0 to 1 in about a sixth of a second, so follow speed ramps up to
			// deltaTime*12.
			this.t += Time.deltaTime * 6f;
			// The orbit angle advances at between 5 and 15 radians per second as the sine of at
			// swings between -1 and 1.
			this.lt += Time.deltaTime * 5f * (2f + Mathf.Sin(this.at) * 1f);
			if (this.t > 1f)
			{
				this.t = 1f;
			}
			Vector2 pointWorld = uiCam.GetMousePosition();
			base.transform.position = Vector3.Lerp(base.transform.position, pointWorld, Time.deltaTime * this.t * 12f);
			Vector3 position = base.transform.position;
			// The starting z is restored, so only x and y follow the mouse.
			position.z = this.z;
			base.transform.position = position;
			this.lilEffect.transform.localPosition = Vector3.Lerp(this.lilEffect.transform.localPosition, this.lv, Time.deltaTime * 32f);
			// The next orbit target sits at radius 10±3 around a centre 2 units below the placer.
			this.lv = new Vector3(Mathf.Cos(this.lt) * (10f + Mathf.Sin(this.lt / 2.4f) * 3f), Mathf.Sin(this.lt) * (10f + Mathf.Sin(this.lt / 2.4f) * 3f), 0f) + new Vector3(0f, -2f, 0f);
			if ((this.onClickOff && !FInput.GetMouseButton(0)) || (!this.onClickOff && FInput.GetMouseButtonDown(0)))
			{
				Vector3 worldPoint = Camera.main.ScreenToWorldPoint(uiCam.UICam().WorldToScreenPoint(base.transform.position));
				// z is 1% of y, e.g. y=300 gives z=3, so lower drop points get smaller z.
				worldPoint.z = worldPoint.y * 0.01f;
				for (int i = 0; i < 4; i++)
				{
					GameObject parryEffect = UnityEngine.Object.Instantiate<GameObject>(abilityPrefabs.inst.parryEx);
					// Effects are stacked 2 units apart, at offsets 0, 2, 4 and 6.
					parryEffect.transform.position = worldPoint + new Vector3(0f, 2f * (float)i, 0f);
					parryEffect.transform.localScale = Vector3.one * 2f;
				}
				GameObject timedEffect = tools.CreateFromResources("TimedBattleEffect");
				timedEffect.GetComponent<TimedBattleEffect>().power = this.power;
				timedEffect.GetComponent<TimedBattleEffect>().parent = this.parent;
				// Needs parent to be set by the spawning slot; the increment can hide that slot
				// once it reaches totalUses.
				this.parent.usesSoFar++;
				timedEffect.transform.position = worldPoint;
				if (camScript.inst != null)
				{
					camScript.inst.StartRumble(5f, 0.4f, 20f);
				}
				if (camSnapper.inst != null)
				{
					camSnapper.inst.doRumble(5f, 0.4f);
				}
				soundPlayer.PlayFromResources("sounds/power02", 1f, 1f);
				// Cleared before destruction so slots resume hover handling next frame.
				AbbolAbilityPlacer.dragged = null;
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public static bool IsDragging()
	{
		// Also requires the object to be active, so a disabled placer does not count as dragging.
		return AbbolAbilityPlacer.dragged != null && AbbolAbilityPlacer.dragged.gameObject.activeSelf;
	}
}
