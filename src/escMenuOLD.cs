/*
 * Pause menu. The Menu button toggles it, the backdrop fades to 60% black, and the option buttons
 * appear once the fade has finished. Hovering over an option highlights and lifts it, and clicking
 * runs the action for its index.
 */
using UnityEngine;
 
public class escMenuOLD : MonoBehaviour {
	
	public TextMesh[] choices;
	Vector2[] choiceHomes;
	public Color highlightColor, regularColor;
	public Color clickColor;
	public bool active;
	public SpriteRenderer backDrop;
	float a;
	public GameObject allOptions;
	public static escMenuOLD inst;
	public bool doesNothing;
	
	void Awake()
	{
		inst = this;
		Destroy(gameObject);
	}
	
	void Start () {
		active = false;
		backDrop.gameObject.SetActive(true);
		// The backdrop is scaled very large so it covers the whole view.
		backDrop.transform.localScale = new Vector3(5000f,5000f,1f);
		choiceHomes = new Vector2[choices.Length];
		// The loop variable a is local here, separate from the fade field a.
		for(int a = 0; a < choices.Length; a ++)
		{
			if(choices[a] != null)
				choiceHomes[a] = choices[a].transform.localPosition;
		}
	}
	
	void Update () {
		if(Input.GetButtonDown("Menu"))
		{
			if(winner.inst == null || !winner.inst.alreadyWon)
			{
				if(!dialogueScreen.doingCutscene)
				{
					// Opening the menu requires that no cutscene is running and the game has not
					// been won. It also needs one of the following: no manager,
					// manager.MenuOrCutscene false, the menu already open, or manager.map set.
					// Closing is always allowed while the menu is active.
					if(manager.inst == null || !manager.MenuOrCutscene() || active || manager.map)
					{
						active = !active;
					}
				}
			}
		}
		if(active)
		{
			// A cutscene starting while the menu is open closes it at once.
			if(dialogueScreen.doingCutscene)
			{
				active = false;
				return;
			}
			// At 8 per second, the fade takes about 1/8 s each way. The options appear only once a
			// passes 1 and disappear once it drops below 0.
			a += Time.deltaTime*8;
			backDrop.color = new Color(0,0,0,(a)*0.6f);
			if(a>1)
			{
				a = 1;
				allOptions.SetActive(true);
			}
		}
		else 
		{
			a -= Time.deltaTime*8;
			backDrop.color = new Color(0,0,0,(a)*0.6f);
			if(a<0)
			{
				a = 0;
				allOptions.SetActive(false);
			}
		}
		Vector2 mpos;
		if(uiCam.UICam() == null)
			mpos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		else
			mpos = uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition);
		bool mouseDown = false;
		// No hover or click checks happen until the options are visible.
		if(!allOptions.activeSelf)
			return;
		if(doesNothing)
			return;
		for(int a = 0; a < choices.Length; a ++)
		{
			if(choices[a]!=null)
			{
				if(choices[a].GetComponent<Collider2D>().OverlapPoint(mpos) && !mouseDown)
				{
					choices[a].color = highlightColor;
					// The label is raised by 1 while the collider offset moves from -3 to -4. The
					// collider therefore stays in the same place and hovering does not flicker.
					choices[a].transform.localPosition = choiceHomes[a] + new Vector2(0,1f);
					choices[a].GetComponentInChildren<matchParentText>().transform.localPosition = new Vector3(0,-2,1);
					choices[a].GetComponent<BoxCollider2D>().offset = new Vector2(0f,-4);
					if(FInput.GetMouseButtonDown(0))
					{
						ActivateButton(a);
					}
				}
				else
				{
					choices[a].color = regularColor;
					choices[a].transform.localPosition = choiceHomes[a];
					choices[a].GetComponentInChildren<matchParentText>().transform.localPosition = new Vector3(0,-1,1);
					choices[a].GetComponent<BoxCollider2D>().offset = new Vector2(0f,-3);
				}
			}
		}
	}
	
	void ActivateButton(int buttonNum)
	{
		// The index follows the order of choices. 0 resumes, 1 reloads the current level, 2 loads
		// "newTitle", 3 quits and 4 loads "abbolMap".
		switch(buttonNum)
		{
		case 0:
			//resume game
			active = false;
			break;
		case 1:
			//restart checkpoint
			loadingScreen.LoadLevel(Application.loadedLevel,string.Empty,0,true,false);
			break;
		case 2:
			//quit
			loadingScreen.LoadLevel(-1,"newTitle",0,true,false);
			break;
		case 3:
			//exit
			Application.Quit();
			break;
		case 4:
			loadingScreen.LoadLevel(-1,"abbolMap",0,true,false);
			break;
		}
	}
}
