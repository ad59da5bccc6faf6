using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hidden fast-play mode: once the button combo is entered it raises the time scale and drives
/// menus, battles and the world map by itself.
/// </summary>
public class SuperfastPlayer : MonoBehaviour {

	//the magic thing that makes the game go real fast and starts a new save

	bool active;
	/// <summary>
	/// Fake click cycle: 0 is the press frame, 1 held, 2 release, -1 idle; Update steps it one
	/// stage per frame.
	/// </summary>
	int click = -1;
	bool overrideMouse;

	public float playSpeed = 12;
	public static SuperfastPlayer inst;
	public Vector2 mousePosition;
	bool doClick;

	/// <summary>
	/// The index argument is ignored; any button reads the same fake click.
	/// </summary>
	public static bool ClickDown(int i) {
		if (inst == null) {
			return false;
		}
		return inst.click==0;
	}	

	public static bool Click(int i) {
		if (inst == null) {
			return false;
		}
		return inst.click==1;
	}	
	
	public static bool ClickUp(int i) {
		if (inst == null) {
			return false;
		}
		return inst.click==2;
	}	


	void Start () {
		StartCoroutine(Rtn());
		inst = this;
	}

	public static bool Active() {
		return inst != null && inst.active;
	}

	public static bool OverrideMouse() {
		return inst != null && inst.active && inst.overrideMouse;
	}

	void Update () {
		if (active) {
			// Set in both Update and LateUpdate so other scripts that change the time scale
			// mid-frame are overridden.
			Time.timeScale = playSpeed;

			if (click==0) {
				click = 1;
			} else if (click==1) {
				click = 2;
			} else if (click >= 2) {
				click = -1;
			}

			// Set after the advance step so a new click starts at 0 and is seen as a press for one
			// whole frame.
			if (doClick) {
				click = 0;
				doClick = false;
			}
		}
	}

	void LateUpdate() {
		if (active) {
			Time.timeScale = playSpeed;
		}
	}

	IEnumerator Rtn() {
		while (true) {
			yield return 1;
			// Nothing else runs until this combo is completed; the mode then stays on for good.
			yield return StartCoroutine(tools.ButtonComboRtn(new string[] {"Win","Fire1","Win","Win","Win","Fire1"}));
			active = true;

			while (active) {
				yield return 1;
				Time.timeScale = playSpeed;
				overrideMouse = false;

				//on main menu?
				if (TitleMenu.Active()) {

					//go straight to new save
					TitleMenu.inst.current = 3;

					while (TitleMenu.Active()) {
						yield return 1;
						overrideMouse = false;
					}

					yield return 1;

				}

				//wait for load
				while (loadingScreen.isLoading) {
					yield return 1;
				}

				//wait for intro cutscene
				while (fgm.cutscene) {
					yield return 1;
				}

				if (manager.inst != null && totalUI.inst != null) {

					//wait 1 second
					yield return new WaitForSeconds(1);

					//wait for any cutscene after that
					while (fgm.cutscene) {
						yield return 1;
					}

					//wait 1 second again
					overrideMouse = true;
					yield return new WaitForSeconds(1);


					//go to battle
					if (preparationsMenu.preparing) {
						manager.PressPhaseButton();
						yield return new WaitForSeconds(2);
					}
					// Only presses again if the state is still planning, so a second press is not sent
					// once battle has begun.
					if (manager.GetCurrentState() == 0) {
						manager.PressPhaseButton();
						yield return new WaitForSeconds(1);

						//end battle
						for (int i = 0; i < manager.allUnits.Length; i++) {
							unit u = manager.allUnits[i];
							if (u != null && u.team != player.Team()) {
								// Damage above health plus defense kills every non-player unit,
								// ending the battle at once.
								u.Damage(u.health+u.Defense()+1);
							}
						}
						
						yield return new WaitForSeconds(1);
					}

					overrideMouse = false;
				}

				//if in a world map
				if (worldMapAvatar.inst != null) {
					overrideMouse = true;

					//find goal location
					yield return new WaitForSeconds(0.5f);

					mapLocation goal = null;

					for (int i = 0; i < mapLocation.allLocations.Length; i++) {
						mapLocation m = mapLocation.allLocations[i];

						if (m == null) {
							continue;
						}

						string state = gameSave.GetString("mapState_" + m.gameObject.name);
						
						// Unvisited or empty map states are never picked as the goal.
						if (m == null || state == string.Empty || state == "noVisit" || state == null) {
							continue;
						}
						
						// The "qqq" fallback keeps a missing override objective from matching any
						// state.
						if (gameSave.GetString("overrideObjective","qqq") == state || state.ToLower().Contains("peaceful")) {
							goal = m;
							break;
						}
					}

					//go to it
					//pick the next preparations
					worldMapAvatar.inst.GoTo(goal);

					//wait for player to get there
					while (worldMapAvatar.inst.host != goal) {
						yield return 1;
					}

					yield return new WaitForSeconds(0.5f);

					mousePosition = Camera.main.WorldToScreenPoint(goButton.inst.transform.position);
					
					// Two frames for the mouse position to take effect before the fake click.
					yield return 1;
					yield return 1;

					//press the "G o !" button
					doClick = true;

					overrideMouse = false;

				}

				//wait for peaceful battle end
				while (peacefulAvatar.inst != null) {
					overrideMouse = false;
					yield return 1;
				}

			}

		}
	}


	

}
