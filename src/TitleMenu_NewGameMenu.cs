/*
 * Runs the new-game screen. A coroutine watches the name button and, while entry is on, blinks a
 * cursor after the typed name, while Update filters keyboard input into that name. Each frame
 * Update shows the start and chapter-skip buttons only when the name is non-empty and
 * TitleMenu_LoadGameMenu reports no save by that name; otherwise it shows the unavailable button.
 * Clicking start, skip2 or skip3 builds a save for chapter 1, 2 or 3, writes it and hands it to
 * the load menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class TitleMenu_NewGameMenu : MonoBehaviour {
	/// <summary>
	/// Cap on name length; once reached, only backspaces (char 8) are applied, so with 12
	/// characters entered and input "ab" plus a backspace, the name drops to 11.
	/// </summary>
	private static readonly int MAXNAME = 12;
	public menuButton nameEntryBtn;
	public TextMesh nameEntryText;
	public GameObject skipHolder;
	public menuButton start, skip2, skip3, startUnavailable;
	private bool entering = false;
	private string entered = string.Empty;

	void Start () {
		StartCoroutine (Rtn ());
	}

	void Update () {
		if (entering) {
			string get = Input.inputString;
			char[] cs = get.ToCharArray ();
			List<char> chars = new List<char> ();
			chars.AddRange (cs);
			// Removes disallowed characters in place; the i-- keeps the index on the character
			// that slid into the removed slot.
			for(int i=0; i<chars.Count; ++i){
				if(!GoodChar(chars[i])){
					chars.RemoveAt(i);
					i--;
				}
			}
			for (int i = 0; i < chars.Count; ++i) {
				if (entered.Length >= MAXNAME && chars [i] != 8)//allow backspaces, even if you reached the max at that point
					continue;
				if (chars [i] == 8) {
					if (entered.Length > 0) {
						entered = entered.Substring (0, entered.Length - 1);
					}
				} else {
					// A newline ends entry and drops any characters typed after it in the same
					// frame.
					if(chars[i]=='\n'){
                        entering=false;
                        break;
                    }
					entered += chars [i];
				}
			}
		}
		if (entered.Length > 0 && TitleMenu_LoadGameMenu.inst.NoSaveByThisName (entered)) {
            start.gameObject.SetActive(true);
            skip2.gameObject.SetActive(true);
            skip3.gameObject.SetActive(true);
            startUnavailable.gameObject.SetActive(false);
            skipHolder.gameObject.SetActive(true);

            if(start.ClickOff()){
                LetsGo(1);
            }
            else if(skip2.ClickOff()){
                LetsGo(2);
            }
            else if(skip3.ClickOff()){
                LetsGo(3);
            }

		} else {
            start.gameObject.SetActive(false);
            skip2.gameObject.SetActive(false);
            skip3.gameObject.SetActive(false);
            skipHolder.gameObject.SetActive(false);
            startUnavailable.gameObject.SetActive(true);
		}
	}
    void LetsGo(int ch){
        MakeNewGame(entered, ch);
    }
    public void MakeNewGame(string s, int chapter=1){
        gameSave g;
        // Chapters 2 and 3 start from a save stored under Resources at saves/CH2 or saves/CH3,
        // renamed to the player's name; chapter 1 builds a fresh gameSave.
        if(chapter>1){
            string load = string.Empty;
            switch(chapter){
                case 2:
                    load+="CH2";
                    break;
                case 3:
                    load+="CH3";
                    break;
            }
            g=gameSaveLoader.LoadFromResources("saves/"+load);
            g.saveName=s;
        }
        else{
            g=new gameSave(true, s);
        }
        gameSaveLoader.Save(g, g.saveName);
        // Stops Rtn before loading so it no longer writes to the name text.
        StopAllCoroutines();
        TitleMenu_LoadGameMenu.inst.LoadSave(g);
    }
	private bool GoodChar(char c){
		return char.IsLetterOrDigit (c) || c == '_' || c == '-' || c == ' ' || c == 8 || c=='\n';
	}
	IEnumerator Rtn(){
		while(true){
			yield return 1;
			if(nameEntryBtn.ClickOff()){
				entering=true;
			}
			// The cursor flips between "_" and a space every quarter second, so the shown text
			// keeps the same length.
			float t=0.25f;
			bool b=false;
			nameEntryText.text = entered + " ";
			while(entering){
				t-=Time.deltaTime;
				if(t<=0){
					t+=0.25f;
					b=!b;
				}
				string s = entered;
				if(b){
					s+="_";
				}
				else{
					s+=" ";
				}
				nameEntryText.text = s;
				yield return 1;
				if(Input.GetButtonDown("Menu") || Input.GetKeyDown(KeyCode.Return) || (FInput.GetMouseButtonDown(0) && !nameEntryBtn.ClickOn())){
					entering=false;
				}
			}
		}
	}

}
