using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists saved games in pages, each slot having a regular button and a button for saves from the
/// older location.
/// </summary>
public class TitleMenu_LoadGameMenu : MonoBehaviour
{
	[System.Serializable]
	public class LoadButton
	{
		public menuButton mb;
		public TextMesh saveName, lastLoc, time;
		public Image face;
		public gameSave currentSave;
	}

	/// <summary>
	/// unstable marks a save read from the older 0.73f location.
	/// </summary>
	[System.Serializable]
	public class MySave
	{
		public gameSave save;
		public bool unstable;
	}

	public static TitleMenu_LoadGameMenu inst;

	public menuButton[] regButtons, deprecButtons;

	LoadButton[] regs, deprecs;

	private List<MySave> availableSaves;

	private int currentPage;

	public menuButton upBtn;
	public menuButton downBtn;
	public TextMesh pageDisplay;

	public menuButton deleteBtn;
	public GameObject deleteConfirmation;

	private bool deleting = false;

	public menuButton folderBtn;

	public AudioClip loadSound;
	public AudioClip loadSound2;

	GameObject delX;

	private bool justDisplayed;

	/// <summary>
	/// Throws if no instance has run Awake, since inst would be null.
	/// </summary>
	public static bool SavesAvailable()
	{
		return inst.availableSaves != null && inst.availableSaves.Count > 0;
	}

	public void FullRefresh()
	{
		Refresh();
		currentPage = 0;
		DisplayPage();
	}

	public void LoadSave(gameSave gs)
	{
		soundPlayer.PlayClip(loadSound);
		soundPlayer.PlayClip(loadSound2);
		fgm.LoadSave(gs);

		// A new save goes to the intro scene first; otherwise it opens the map and passes the
		// from-save flag.
		if(fgm.CurrentSave().toIntro)
		{
			if(fgm.DEMO)
			{
				//when you start the game, devnotice will come after
				loadingScreen.LoadLevel(-1, "PreTutorialChoice");
			}
			else
			{
				loadingScreen.LoadLevel(-1, "developmentNotice");
			}
		}
		else
		{
			loadingScreen.LoadLevel(-1, "abbolMap", 0, true);//fromsave = true, as we should de-toIntro when we get there
		}
	}

	/// <summary>
	/// Exact, case-sensitive name match across both old and current saves.
	/// </summary>
	public bool NoSaveByThisName(string name)
	{
		foreach(MySave t in availableSaves)
		{
			if(t.save.saveName == name)
			{
				return false;
			}
		}
		return true;
	}

	void Awake()
	{
		inst = this;

		regs = new LoadButton[regButtons.Length];
		deprecs = new LoadButton[deprecButtons.Length];
		for(int i = 0; i < regs.Length; i++)
		{
			regs[i] = MBToLB(regButtons[i]);
		}
		for(int i = 0; i < deprecs.Length; i++)
		{
			deprecs[i] = MBToLB(deprecButtons[i]);
		}

		availableSaves = new List<MySave>();

		currentPage = 0;

		Refresh();
		DisplayPage();
	}

	// Use this for initialization
	void Start()
	{
		delX = deleteBtn.transform.Find("X").gameObject;

		StartCoroutine(DeleteRtn());
	}

	IEnumerator DeleteRtn()
	{
		StartCoroutine(FlickerDelBtnRtn());
		while(true)
		{
			if(deleteBtn.ClickOff())
			{
				deleting = true;
			}
			yield return 1;

			if(deleting)
			{
				//change the display to a deletion display
				//make all lb buttons active
				for(int i = 0; i < 3; i++)
				{
					// Only the first three slots get the delete label.
					if(regs.Length > i && regs[i].currentSave != null)
						regs[i].lastLoc.text = "Delete?";
					if(deprecs.Length > i && deprecs[i].currentSave != null)
						deprecs[i].lastLoc.text = "Delete?";
				}

				while(deleting)
				{
					yield return 1;

					if(deleteBtn.ClickOff())
					{
						yield return 1;
						deleting = false;
						break;
					}
					for(int i = 0; i < 3; i++)
					{
						LoadButton selectedRegButton = null;
						bool deprecated = false;
						// Regular and older buttons share slot indices; a regular click in a slot
						// is taken ahead of an older one.
						if(regs.Length > i && regs[i].mb.ClickOff())
						{
							selectedRegButton = regs[i];
						}
						else if(deprecs.Length > i && deprecs[i].mb.ClickOff())
						{
							selectedRegButton = deprecs[i];
							deprecated = true;
						}
						
						if(selectedRegButton != null)
						{
							soundPlayer.PlayFromResources("sounds/jump", 1, 1);

							deleteConfirmation.SetActive(true);

							deleteConfirmation.transform.position = selectedRegButton.mb.transform.position + new Vector3(0, 0, -80);

							deleteConfirmation.transform.parent = selectedRegButton.mb.transform; //so it follows the button on page change

							bool ex = false;

							while(true)
							{
								yield return 1;
								if(selectedRegButton.mb.ClickOff())
								{
									//user says yes, destroy
									string path = string.Empty;
									// Older saves are deleted from the 0.73f location, all others
									// from the default one.
									if(deprecated)
									{
										path = "0.73f";
									}
									gameSaveLoader.Delete(selectedRegButton.currentSave, path);
									
									soundPlayer.PlayFromResources("sounds/cannonhit", 1, 1);
									deleteConfirmation.SetActive(false);
									GetComponent<Shaker>().mag = 2;
									// One frame passes before refreshing so the confirming click
									// does not open a save.
									yield return 1; //hopefully let go of button so it doesn't carry over
									FullRefresh();
									selectedRegButton.mb.ResetState();
									break;
								}
								else if(ex)
								{
									//back out
									soundPlayer.PlayFromResources("sounds/deny", 1, 1);
									deleteConfirmation.SetActive(false);
									break;
								}
								else if(FInput.GetMouseButtonUp(0))
								{
									ex = true;
								}
							}
							//done on adding (hopefully)
							yield return 1;
							deleting = false; //leave loop, refresh calls happen between this yield and prev loop in second blck
						}

					}


				}

				for(int i = 0; i < 3; i++)
				{
					if(regs.Length > i && regs[i].currentSave != null)
						regs[i].lastLoc.text = regs[i].currentSave.lastLocName;
					if(deprecs.Length > i && deprecs[i].currentSave != null)
						deprecs[i].lastLoc.text = deprecs[i].currentSave.lastLocName;
				}
				
			}
		}
	}

	IEnumerator FlickerDelBtnRtn()
	{
		while(true)
		{
			yield return 1;
			while(deleting)
			{
				//"flicker"
				delX.SetActive(true);
				yield return new WaitForSeconds(0.2f);
				delX.SetActive(false);
				deleteBtn.ResetState();
				yield return new WaitForSeconds(0.2f);
			}
			delX.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if(!deleting)
		{
			deleteConfirmation.SetActive(false);
		}

		// A regular save is loaded ahead of an older one if both are clicked in one frame.
		for(int i = 0; i < regs.Length; i++)
		{
			if(regs[i].mb.ClickOff() && !deleting)
			{
				if(regs[i].currentSave != null)
				{
					LoadSave(regs[i].currentSave);
					return;
				}
			}
		}
		
		for(int i = 0; i < deprecs.Length; i++)
		{
			if(deprecs[i].mb.ClickOff() && !deleting)
			{
				if(deprecs[i].currentSave != null)
				{
					LoadSave(deprecs[i].currentSave);
					return;
				}
			}
		}

		//we just set our page, so we don't want to immediately turn back
		if(justDisplayed)
		{
			justDisplayed = false;
		}
		else if(upBtn.ClickOff() && upBtn.gameObject.activeInHierarchy)
		{
			currentPage--;
			if(currentPage < 0)
			{
				currentPage = 0;
			}
			DisplayPage();
			justDisplayed = true;
		}
		else if(downBtn.ClickOff() && downBtn.gameObject.activeInHierarchy)
		{
			currentPage++;
			DisplayPage();
			justDisplayed = true;
		}

		if(folderBtn.ClickOff())
		{
			tools.OpenInFileExplorer(gameSaveLoader.dataPath);
		}
	}

	/// <summary>
	/// Current saves are inserted first, then the older ones are sorted in among them.
	/// </summary>
	void Refresh()
	{
		//show only the corresponding data
		gameSave[] b = gameSaveLoader.AllSaves(false, string.Empty);
		gameSave[] d = gameSaveLoader.AllSaves(false, "0.73f");

		availableSaves.Clear();

		for(int i = 0; i < b.Length; i++)
		{
			MySave k = new MySave();
			k.save = b[i];
			k.unstable = false;
			InsertSave(k);
		}

		for(int i = 0; i < d.Length; i++)
		{
			MySave k = new MySave();
			k.save = d[i];
			k.unstable = true;
			InsertSave(k);
		}
	}

	void InsertSave(MySave ms)
	{
		//we want to sort these by newer unstable first (just in case we aren't deleting all of them), then the newest save first
		//then by save name alphabetical
		int insertCount = 0;
		for(int i = 0; i < availableSaves.Count; i++)
		{
			MySave other = availableSaves[i];
			
			//true while either all unstable go up top, or when saveType is the same
			bool unstableComp = true;
			// An unstable save never goes in front of a stable one.
			if(ms.unstable && !other.unstable)
			{
				unstableComp = false;
			}

			//true when most recently modified
			bool datesComp = System.DateTime.Compare(ms.save.dateSaved, other.save.dateSaved) > 0;
			//true when the saveName is lower in the alphabet
			bool nameCompare =  string.Compare(ms.save.saveName, other.save.saveName) < 0;
			

			if(unstableComp && (datesComp || nameCompare))
			{
				break;
			}
			insertCount++;
		}
		availableSaves.Insert(insertCount, ms);
	}

	
	void DisplayPage()
	{
		//figure out page count
		int count = currentPage * regs.Length;
		
		//in case we deleted the last member of a fully occupied page
		//check for possibility of out-of-page bounds
		while(currentPage > 0 && availableSaves.Count <= count)
		{
			currentPage--;
			DisplayPage();
		}
		
		//now display the indexed saves
		for(int i = 0; i < regs.Length; i++)
		{
			//display the save if we can
			if(availableSaves.Count > count + i)
			{
				Display(availableSaves[count + i], i);
			}
			else //disable if there's no save available there
			{
				// Relies on deprecs having at least as many slots as regs.
				regs[i].mb.gameObject.SetActive(false);
				deprecs[i].mb.gameObject.SetActive(false);
				regs[i].currentSave = null;
				deprecs[i].currentSave = null;
			}
		}
		
		//is the up button to go lower in the list going to be active with the current page
		upBtn.gameObject.SetActive(currentPage > 0);
		
		//complicated, but basically???? the way it works ??? is we need number of pages
		//starts at 1 ??, so there shouldn't be a zero. But this means at max per page
		//we have 0 excess, not 1, so we have to take one off.
		int endpage = availableSaves.Count / regs.Length;
		if(availableSaves.Count % regs.Length == 0)
		{
			endpage--;
		}
		
		//if less than 3 for some reason, consider it zero
		if(endpage < 0)
		{
			endpage = 0;
		}
		
		//set button to active depending on if highest page yet in currentPage
		downBtn.gameObject.SetActive(currentPage < endpage);
		
		//now for the page indicator, starts at 1
		pageDisplay.text = string.Empty + (currentPage + 1) + "/" + (endpage + 1);
	}

	void Display(MySave ms, int i)
	{
		//active display depends
		regs[i].mb.gameObject.SetActive(!ms.unstable);
		deprecs[i].mb.gameObject.SetActive(ms.unstable);

		

		LoadButton lb;

		//set the lb we're changing to depnding on saveType
		if(ms.unstable)
		{
			// Older saves keep their existing location label.
			lb = deprecs[i];			
		}
		else
		{
			lb = regs[i];
			
			lb.lastLoc.text = ms.save.lastLocName;
		}
		//special circumstance, we always have to make sure if we're deleting,
		//this says delete & overrides anything else
		if(deleting)
		{
			lb.lastLoc.text = "Delete?";
		}

		lb.currentSave = ms.save;

		//the other displays
		lb.saveName.text = ms.save.saveName;
		//minutes are padded to two digits
		lb.time.text = string.Empty + ms.save.timeHr + ":" + ms.save.timeMin.ToString("D2");

		//face depends on the char of the latest in the party (hence why it's length - 1 as an index)

		string charactah = ms.save.saveCaravan.party[ms.save.saveCaravan.party.Length - 1].character.ToString().ToLower();

		//for unowned/unprogressed list -> logan
		if(charactah == null || charactah.Length < 2)
		{
			charactah = "logan";
		}

		Sprite[] spr = Resources.LoadAll<Sprite>("dialogue/newChars/" + charactah);

		// Throws if no sprite exists at that resource path.
		lb.face.sprite = spr[0];
	}

	LoadButton MBToLB(menuButton mb)
	{
		LoadButton lb = new LoadButton();

		lb.mb = mb;

		//it is related to how it's saved in unity
		lb.saveName = mb.transform.Find("Save Name").GetComponent<TextMesh>();
		lb.lastLoc = mb.transform.Find("Last Location").GetComponent<TextMesh>();
		lb.time = mb.transform.Find("Time").GetComponent<TextMesh>();
		// Takes the last child Image named Face; face stays null if there is none.
		foreach(Image img in mb.GetComponentsInChildren<Image>())
		{
			if(img.gameObject.name == "Face")
			{
				lb.face = img;
			}
		}

		return lb;
	}
}
