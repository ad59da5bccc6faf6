/*
 * Runs the battle victory. Start keeps the instance, exposed as inst, only when its parent has a
 * totalUI; otherwise it deactivates itself. Win starts the DoWin coroutine on inst, which calls
 * manager.Won, hides the UI, stops music and runs an optional preVictory routine. It then plays
 * the victory effect and leaves the battle, either to a challenge screen, to a fixed scene, or
 * through an optional post routine and then the post-battle screen.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class winner : MonoBehaviour {

	public GameObject particles;

	public static winner inst;

	public musicPlayer loopMusic;
	public bool playMusic = true;
	public postBattleScreen postBat;

	public bool alreadyWon;

	public bool winOnStart;

	public TextMesh text;

	public static routine post;
	public static preVictory pre;

	private float timer = 4f;

	void Awake(){
	}

	void Start () {
		if(transform.parent.GetComponent<totalUI>()==null){
			gameObject.SetActive(false);
			return;
		}else{
			inst = this;
		}

		if(winOnStart){
			Win ();
		}
	}

	void Update () {

		// DEBUG VICTORY BUTTON
		if(Input.GetButton("Win") && Input.GetButtonDown("Confirm") && !alreadyWon){

			// KILL ALL i.e. win battle
			if(Input.GetButton("Alt")){
				for(int i = 0; i < manager.numUnits; i ++){
					unit u = manager.allUnits[i];
					if(u.team != player.Team()){
						// The Alt variant does not call Win: each unit not on the player's team is
						// damaged by one more than its health plus its defense.
						u.Damage(u.health + 1 + u.repMan.defense, null);
					}
				}
			}else{
				Win();
			}

		}
	}

	void LateUpdate(){
		// Pins the object at z 100 every frame.
		transform.position = new Vector3(0,0,100);
	}

	public static void Win(string overrideString=""){
		inst.StartCoroutine(DoWin(overrideString));
	}

	public static IEnumerator DoWin(string overrideString=""){

		// With the default empty string the existing victory text is kept.
		if(overrideString!=string.Empty){
			inst.text.text = overrideString;
		}
		
		bool noEffect = false;
		manager.Won ();
		// Detaches from the totalUI parent before totalUI.Hide runs.
		inst.transform.parent = null;
		// alreadyWon is set only in the effect branch below. When preVictory suppresses the
		// effect, the flag stays false.
		if(!inst.alreadyWon){
			assureCharacterJoin.OnWin();
			totalUI.inst.Hide();
			musicPlayer.StopAllPlayers();

			if(pre!=null){
				yield return inst.StartCoroutine(pre.RunRoutine());
				// When noVictoryEffect is set, the music, sound 24, particles and the alreadyWon
				// flag are all skipped.
				noEffect = pre.noVictoryEffect;
			}

			if(!noEffect){
				if(inst.playMusic){
					inst.loopMusic.Play();
					inst.loopMusic.ignoreVictory = true;
				}
				soundPlayer.PlaySound(24);
				inst.timer = 3.9f;
				inst.particles.SetActive(true);
				inst.alreadyWon = true;
			}

			// POST VICTORY DIALOGUE SLIDE ETC.
			// if we're playing a challenge, return to the map
			if(challengePlayer.inst!=null){
				yield return new WaitForSeconds(1f);

				// After one second, the coroutine waits for any key press before loading the next
				// scene.
				while(!Input.anyKeyDown){
					yield return 1;
				}

				if(fgm.inst.returnToChallenge){
					loadingScreen.LoadLevel(-1, "challengeEditor", 0, false, true);
				}else{
					loadingScreen.LoadLevel(-1, "challengeScreen", 0, false, true);
				}
				
			}else if(SkipPostBattleToScene.inst!=null){

				yield return new WaitForSeconds(1f);

				while(!Input.anyKeyDown){
					yield return 1;
				}
				loadingScreen.LoadLevel(-1, SkipPostBattleToScene.inst.toScene, 0, false, false);
			}else{
				if(post!=null){
					yield return inst.StartCoroutine(post.RunRoutine());
					yield return new WaitForSeconds(0.3f);
				}else{
					yield return new WaitForSeconds(1f);
				}
				NewPostBattleScreen.Go();
			}
			
		}
	}
}
