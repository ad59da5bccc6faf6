/*
 * Shows a queue of title-and-text tips in a panel that slides up from 300 units below its home
 * position. Static Set, MenuTipSet and Tattle replace the shared static queue. Update shows the
 * head tip, typing it out through readOut, and removes it when the player clicks or presses a key
 * once the text is done. Clear empties the queue and leaves tattle mode, while Tattle also loads a
 * character voice so the text is spoken. Update hides the panel and mutes the typing sound when
 * the queue is empty, a cutscene runs, a loading screen is up, or a menu is open without menuTip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

//For the in-game tooltips that pop up to help the player. TooltipFlag triggers set the current text and some of the current settings
public class Tooltip : MonoBehaviour {
	[System.Serializable]
	public class Tip{ //pairs titles to paragraphs
		public string title;
		[TextArea(3,10)]
		public string text;
		public Tip(string title, string text){
			this.title=title;
			this.text=text;
		}
	}

	private static List<Tip> tips=null;
	private static bool clickOut=false;
	public readOut titleTex, textTex;
	public GameObject clickToContinue;
	public static Tooltip inst;
	private Vector3 home, hide, continueHome, continueHide;
	menuButton continueButton;
	public Image[] fore;
	Color c, c2;
	public GameObject tipObj, senken;
	AudioSource textAud;
	private static bool tattling=false;
	public float baseSpeed;
	public static bool menuTip=false;

	private string prevTitle, prevText;
	private bool prevEnabled=false;
	private bool flickering = false;
	private bool prevFlicker = false;
	private float vol;

	public static bool PauseGame=false;

	void Start () {
		inst=this;
		baseSpeed=inst.textTex.timePerCharMS;
		inst.textTex.SetTimePerChar (baseSpeed);
		home = transform.localPosition;
		hide = home+new Vector3(0,-300,0);
		continueHome=clickToContinue.transform.localPosition;
		continueHide=continueHome + new Vector3(0,-300,0);
		transform.localPosition = hide;
		tips = new List<Tip>();
		continueButton=GetComponent<menuButton>();
		textAud=textTex.GetComponent<AudioSource>();
		vol = textAud.volume;
		c = fore [0].color;
		// c2 is the hover tint: each color channel is 0.17 brighter than the base color of the
		// first fore image.
		c2 = new Color (c.r + 0.17f, c.g + 0.17f, c.b + 0.17f, c.a);
	}

	/// <summary>
	/// The flag stops a second flicker from starting while one runs; prevFlicker lets Update keep
	/// the panel up until the flicker ends.
	/// </summary>
	IEnumerator RunFlicker(){
		if (flickering)
			yield break;
		prevFlicker = true;
		flickering=true;
		yield return StartCoroutine(tools.FlickerSet (tipObj));
		flickering = false;
	}

	void Update () {
		if (inst == null)
			inst = this;
		if (Input.anyKeyDown) {
			// Any key press speeds typing to a quarter of the base time per character; showing a
			// new tip sets it back.
			inst.textTex.SetTimePerChar (baseSpeed/4f);
		}
		if (tips ==  null)
			tips = new List<Tip> ();
		bool enable = false;
		if (tips.Count > 0)
			enable = true;
		// When the last tip was just dismissed, the panel stays in place until the flicker ends,
		// then jumps to its hidden spot.
		if(!enable && prevFlicker){
			if(!flickering){
				prevFlicker=false;
				transform.localPosition = hide;
			}
			else{
				enable=true;
				return; //return so the rest won't carry out until after the bell flicker is done
			}
		}
			//^ hides the menu during cutscenes AND quit/main menu
		continueButton.active=clickOut;
		if(loadingScreen.isLoading){
			Clear ();
			enable = false;
		}
		if (enable && !fgm.cutscene) {
			if(!fgm.MenuIsOpen() || menuTip){ //won't show up in menu unless there's a note in the thing type of tooltip
				if(!loadingScreen.isLoading){

					//writing the tips	
					if (!prevEnabled) {
						prevEnabled = true;
						clickToContinue.transform.localPosition=continueHide;
					}
					transform.localPosition = Vector3.Lerp (transform.localPosition, home, Time.deltaTime * 14f);
					string t = tips [0].title;
					string txt = tips [0].text;
					// SetText is called only when the head tip changes, not every frame.
					if (t != prevTitle) {
						titleTex.SetText (t);
					}
					if (txt != prevText) {
						textTex.SetText (txt);
					}
					prevTitle = t;
					prevText = txt;

					textAud.volume = vol;

					//click to continue button
					if ((clickOut || tips.Count > 1) && textTex.done && !flickering) {
						clickToContinue.transform.localPosition = Vector3.Lerp (clickToContinue.transform.localPosition, continueHome, Time.deltaTime * 18f);

						if (continueButton.MouseOver ()) {
							foreach (Image r in fore) {
								r.color = Color.Lerp (r.color, c2, Time.deltaTime * 12f);
							}
						} else {
							foreach (Image r in fore) {
								r.color = Color.Lerp (r.color, c, Time.deltaTime * 12f);
							}
						}
						// Advancing pops the head tip; any key also works when the system cursor
						// is hidden.
						if ((continueButton.ClickOn () || Input.GetButtonDown ("Joy A")) && !flickering || (!systemMenu.CursorVisible () && Input.anyKeyDown)) {
							tips.RemoveAt (0);
							inst.textTex.SetTimePerChar (baseSpeed);
							StartCoroutine(RunFlicker());
							soundPlayer.PlayFromResources("sounds/tutSucceed");
						}
					} else {
						clickToContinue.transform.localPosition = Vector3.Lerp (clickToContinue.transform.localPosition, continueHide, Time.deltaTime * 12f);
						foreach (Image r in fore) {
							r.color = Color.Lerp (r.color, c, Time.deltaTime * 6f);
						}
					}
					return;
				}
			}
		}

		// Reached only when nothing is shown: resetting prevTitle and prevText makes the next tip
		// be set again even if it matches the last one.
		textAud.volume = 0;
		PauseGame = false;
		transform.localPosition = Vector3.Lerp (transform.localPosition, hide, Time.deltaTime * 14f);
		prevTitle = string.Empty;
		prevText = string.Empty;
		prevEnabled = false;
		foreach (Image r in fore) {
			r.color = Color.Lerp (r.color, c, Time.deltaTime * 6f);
		}
	}
	public static void Clear(){
		if (tips == null)
			tips = new List<Tip> ();
		tips.Clear ();
		if (inst == null || inst.gameObject == null)
			return;
		tattling = false;
		inst.senken. SetActive (false);
		inst.textTex.sayLetters = false;
	}
	public static void Tattle(EnemyTypeInfo eti){
		// Replaces the queue with the enemy's tattle tips, always clickable, and sets PauseGame
		// until the panel next hides.
		Clear ();
		inst.DoTattle ();
		tips.AddRange (eti.tattle);
		clickOut = true;
		PauseGame = true;
	}
	public void DoTattle(){
		tattling = true;
		senken.SetActive (true);
		textTex.sayLetters = true;
		GameObject g = Resources.Load<GameObject> ("voices/voice_senken");
		AudioSource sen = g.GetComponent<AudioSource>();
		textAud.clip = sen.clip;
		textAud.volume = sen.volume;
		textAud.pitch = sen.pitch;
		if(g.GetComponent<CharacterVoice>()!=null){
			textTex.timeBetweenSayMS=g.GetComponent<CharacterVoice>().timeBetweenSayMS;
		}
	}
	public static void Set(string title, string text, bool canClickOut = true){
		Clear ();
		tips.Add (new Tip (title, text));
		clickOut = canClickOut;
		menuTip = false;
		inst.textTex.SetTimePerChar (inst.baseSpeed);
	}
	public static bool Active(){
		return tips != null && tips.Count > 0;
	}
	public static void Set(List<Tip> ntips, bool canClickOut = true){
		Clear ();
		tips.AddRange (ntips);
		clickOut = canClickOut;
		menuTip = false;
		inst.textTex.SetTimePerChar (inst.baseSpeed);
	}
	public static void MenuTipSet(List<Tip> ntips, bool canClickOut = true){
		Set (ntips, canClickOut);
		inst.textTex.SetTimePerChar (inst.baseSpeed);
		menuTip = true;
	}
}
