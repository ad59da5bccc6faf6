/*
 * Persistent debug autoplayer. Win plus SpeedPlayer on the world map turns it on, raising the time
 * scale and stepping a coroutine by hand once per LateUpdate. The coroutine walks the map avatar
 * to a visitable location from GetNext and presses go. In battle it waits for preparations and
 * spawning, damages each living team 1 unit and calls a win until loading starts. Update switches
 * it off and restores time scale 1 when neither the map nor a battle is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class debugSpeedPlayer : MonoBehaviour
{
	private void Start()
	{
		// Only the first instance is kept and survives scene loads; later copies destroy
		// themselves.
		if (debugSpeedPlayer.inst != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		debugSpeedPlayer.inst = this;
		this.ie = this.ActiveRoutine();
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Update()
	{
		if (worldMapAvatar.inst == null && manager.inst == null && !loadingScreen.isLoading)
		{
			this.disabling = false;
			this.active = false;
			Time.timeScale = 1f;
			return;
		}
		debugSpeedPlayer.HITTINGBUTTONS = this.active;
		if (Input.GetButton("Win") && Input.GetButtonDown("SpeedPlayer"))
		{
			if (this.active)
			{
				// Switching off only sets disabling; it takes effect once the world map avatar
				// exists, so a battle in progress is finished first.
				this.disabling = true;
			}
			else if (worldMapAvatar.inst != null)
			{
				this.active = true;
			}
		}
		if (this.disabling && worldMapAvatar.inst != null)
		{
			this.disabling = false;
			this.active = false;
			Time.timeScale = 1f;
		}
	}

	private void LateUpdate()
	{
		if (!this.active)
		{
			return;
		}
		Time.timeScale = this.timeScale;
		// The enumerator is advanced by hand, not through StartCoroutine, so yielded
		// WaitForSeconds values are ignored and each yield lasts one LateUpdate call.
		this.ie.MoveNext();
	}

	private IEnumerator ActiveRoutine()
	{
		for (;;)
		{
			yield return new WaitForSeconds(0.25f);
			while (loadingScreen.isLoading)
			{
				yield return 1;
			}
			if (worldMapAvatar.inst != null)
			{
				mapLocation ml = this.GetNext();
				debugSpeedPlayer.desiredLocation = ml;
				// Re-picks the target and sends the avatar each step until it stands there; a null
				// target has already turned the player off inside GetNext.
				while (worldMapAvatar.inst.host != ml)
				{
					ml = this.GetNext();
					debugSpeedPlayer.desiredLocation = ml;
					if (ml != null)
					{
						worldMapAvatar.inst.GoTo(ml);
					}
					yield return new WaitForSeconds(0.5f);
				}
				if (ml != null && worldMapAvatar.inst.host == ml)
				{
					goButton.inst.PressButton();
				}
				yield return new WaitForSeconds(0.5f);
			}
			while (manager.inst != null)
			{
				while (preparationsMenu.preparing)
				{
					yield return 1;
				}
				while (!spawnAllies.spawned)
				{
					yield return 1;
				}
				yield return new WaitForSeconds(0.25f);
				foreach (unit unit in manager.AllUnits())
				{
					if (unit.team == 1 && !unit.Dead())
					{
						// Deals 100 damage to each living team 1 unit.
						unit.Damage(100, null, default(Vector2), false);
					}
				}
				yield return new WaitForSeconds(0.25f);
				if (!manager.HasWon())
				{
					winner.Win(string.Empty);
				}
				// Leaves the battle loop once a load starts, so the outer loop returns to map
				// handling.
				if (loadingScreen.isLoading)
				{
					break;
				}
			}
		}
	}

	private mapLocation GetNext()
	{
		// Returns the first location whose call string is neither "novisit" in any case nor
		// contains "eaceful", or one matching the saved overrideObjective; with none it turns the
		// player off and returns null.
		foreach (mapLocation mapLocation in mapLocation.allLocations)
		{
			if (!(mapLocation == null) && mapLocation.mapCallString != null)
			{
				if (mapLocation.mapCallString.ToLower() != "novisit" && !mapLocation.mapCallString.Contains("eaceful"))
				{
					return mapLocation;
				}
				if ((gameSave.GetString("overrideObjective", null) ?? string.Empty).ToLower() == mapLocation.mapCallString.ToLower())
				{
					return mapLocation;
				}
			}
		}
		this.active = false;
		this.disabling = false;
		Time.timeScale = 1f;
		return null;
	}

	public float timeScale = 15f;

	public bool active;

	public bool disabling;

	private IEnumerator ie;

	private static debugSpeedPlayer inst;

	public static mapLocation desiredLocation;

	public static bool HITTINGBUTTONS = false;
}
