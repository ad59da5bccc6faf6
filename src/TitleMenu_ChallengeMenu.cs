using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists custom challenges in pages of regButtons.Length slots, sorted by save date then name, with
/// delete, create, edit, play and folder controls.
/// </summary>
public class TitleMenu_ChallengeMenu : MonoBehaviour
{
	[System.Serializable]
	public class CButton
	{
		public menuButton mb;
		public menuButton editButton;
		public TextMesh saveName, lastLoc, time;
		public flamChallenge current;
	}


	public menuButton[] regButtons;
	private CButton[] regs;

	private List<flamChallenge> availableChallenges;

	private int currentPage;

	public menuButton upBtn;
	public menuButton downBtn;
	public TextMesh pageDisplay;

	public menuButton deleteBtn;
	public GameObject deleteConfirmation;

	public menuButton createBtn;
	public menuTextField createTextField;

	public menuButton folderButton;

	public string loadSound, loadSound2;
	GameObject delX;

	public static TitleMenu_ChallengeMenu inst;


	private bool deleting = false;

	private bool justDisplayed;

	/// <summary>
	/// Reloads from disk and jumps back to the first page, so it is used after a challenge is
	/// created or deleted.
	/// </summary>
	public void FullRefresh()
	{
		Refresh();
		currentPage = 0;
		DisplayPage();
	}

	// Use this for initialization
	void Start()
	{
		delX = deleteBtn.transform.Find("X").gameObject;
		StartCoroutine(DeleteRtn());
	}

	/// <summary>
	/// Runs the whole delete mode as one coroutine; each yield waits a frame so a single click is
	/// not read twice.
	/// </summary>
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
					// Only the first three slots are switched to delete display; slots past three
					// keep their normal state.
					if(regs.Length > i && regs[i].current != null)
					{
						regs[i].lastLoc.text = "Delete?";
						// Unplayable challenges stay clickable here so they can still be deleted.
						regs[i].mb.active = true;
						regs[i].editButton.active = false;
						regs[i].editButton.gameObject.SetActive(false);
					}
				}

				while(deleting)
				{
					yield return 1;

					// Pressing delete again leaves delete mode; the extra frame lets that click
					// clear before Update reads buttons.
					if(deleteBtn.ClickOff())
					{
						yield return 1;
						deleting = false;
						break;
					}
					for(int i = 0; i < 3; i++)
					{
						CButton selectedRegButton = null;
						bool deprecated = false;
						if(regs.Length > i && regs[i].mb.ClickOff())
						{
							selectedRegButton = regs[i];
						}
						
						if(selectedRegButton != null)
						{
							soundPlayer.PlayFromResources("sounds/jump", 1, 1);

							deleteConfirmation.SetActive(true);

							// Sits 80 units in front of the chosen slot on the z axis so it draws
							// over it.
							deleteConfirmation.transform.position = selectedRegButton.mb.transform.position + new Vector3(0, 0, -80);

							deleteConfirmation.transform.parent = selectedRegButton.mb.transform; //so it follows the button on page change


							bool ex = false;
							while(true)
							{
								yield return 1;
								// A second click on the same slot confirms; any other mouse
								// release first sets ex and cancels on the next frame.
								if(selectedRegButton.mb.ClickOff())
								{
									//user says yes, destroy
									string path = string.Empty;
									if(deprecated)
									{
										path = "0.73f";
									}
									flamChallengeLoader.Delete(selectedRegButton.current);
									
									soundPlayer.PlayFromResources("sounds/cannonhit", 1, 1);
									deleteConfirmation.SetActive(false);
									GetComponent<Shaker>().mag = 2;
									// One frame passes before refreshing so the confirming click
									// does not reach the new page's buttons.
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
							// Leaving delete mode after either outcome means each delete needs the
							// delete button pressed again.
							deleting = false; //leave loop, refresh calls happen between this yield and prev loop in second blck
						}
					}
				}
				// Restores the normal labels, edit buttons and playability once delete mode ends.
				for(int i = 0; i < 3; i++)
				{
					if(regs.Length > i && regs[i].current != null)
					{
						regs[i].lastLoc.text = regs[i].current.mapName;
						regs[i].editButton.active = true;
						regs[i].editButton.gameObject.SetActive(true);
						regs[i].mb.active = !regs[i].current.unplayable;
					}
				}
			}
		}
	}

	/// <summary>
	/// Blinks the delete button's X every 0.2 s while deleting and leaves it shown otherwise.
	/// </summary>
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
				// Clears the button's state each blink so flicker does not register as a click.
				deleteBtn.ResetState();
				yield return new WaitForSeconds(0.2f);
			}
			delX.SetActive(true);
		}
	}

	/// <summary>
	/// Exact, case-sensitive name match against the loaded list only.
	/// </summary>
	public bool NoChallengeByThisName(string name)
	{
		foreach(flamChallenge t in availableChallenges)
		{
			if(t.challengeName == name)
			{
				return false;
			}
		}
		return true;
	}

	void Awake()
	{
		inst = this;

		// Needs one child object for each slot named Save Name, Last Location, Time and EditBtn.
		regs = new CButton[regButtons.Length];
		for(int i = 0; i < regs.Length; i++)
		{
			regs[i] = MBToCB(regButtons[i]);
		}

		availableChallenges = new List<flamChallenge>();

		currentPage = 0;

		Refresh();
		DisplayPage();
	}

	// Update is called once per frame
	void Update()
	{
		if(!deleting)
		{
			deleteConfirmation.SetActive(false);
		}

		for(int i = 0; i < regs.Length; i++)
		{
			// Play and edit are exclusive per slot within a frame; edit is still checked during
			// delete mode.
			if(regs[i].mb.ClickOff() && !deleting)
			{
				if(regs[i].current != null && !regs[i].current.unplayable)
				{
					LoadChallengePlay(regs[i].current);
					return;
				}
			}
			else if (regs[i].editButton.ClickOff())
			{
				LoadChallengeEdit(regs[i].current);
			}
		}

		//we just set our page, so we don't want to immediately turn back
		//the downside to this is that when switching to the first page from the second,
		//where there's 8 challenges or more, you need to press it twice, however the opposite
		//doesn't seem to be an issue.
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

		//if we're deleting, the create button & the createtextfield go away
		if(deleting)
		{
			createBtn.gameObject.SetActive(false);
			createTextField.gameObject.SetActive(false);
		}
		else
		{
			createTextField.gameObject.SetActive(true);

			//can only save file with 3 chars or more in the name
			bool activateSaveButton = createTextField.Text().Length > 2;
			//cannot save if a file exists in the same name
			if(flamChallengeLoader.Exists(createTextField.Text() + ".flch"))
			{
				activateSaveButton = false;
			}
			// Kept visible while it is still flickering, even if it can no longer be pressed.
			createBtn.gameObject.SetActive(activateSaveButton || createBtn.flickering);
			createBtn.active = activateSaveButton;
			//reset if deactive
			if(!createBtn.gameObject.activeSelf)
			{
				createBtn.ResetState();
			}

			if(createBtn.ClickOff() && activateSaveButton)
			{
				flamChallenge simpleRoom = new flamChallenge(createTextField.Text());
				flamChallengeLoader.Save(simpleRoom, simpleRoom.challengeName);
				createTextField.Reset();
				FullRefresh();
			}
		}


		if(folderButton.ClickOff())
		{
			tools.OpenInFileExplorer(flamChallengeLoader.dataPath);
		}
	}

	void Refresh()
	{
		//show only the corresponding data
		flamChallenge[] b = flamChallengeLoader.AllChallenges(false);

		availableChallenges.Clear();

		for(int i = 0; i < b.Length; i++)
		{
			InsertChallenge(b[i]);
		}
	}

	/// <summary>
	/// Inserts before the first entry that is older or alphabetically later; this is an insertion
	/// pass, not a strict total ordering.
	/// </summary>
	void InsertChallenge(flamChallenge ms)
	{
		//we want to sort these by the newest save first
		//then by challenge name alphabetical
		int insertCount = 0;
		for(int i = 0; i < availableChallenges.Count; i++)
		{
			flamChallenge other = availableChallenges[i];
			

			//true when most recently modified
			bool datesComp = System.DateTime.Compare(ms.dateSaved, other.dateSaved) > 0;
			//true when the challengeName is lower in the alphabet
			bool nameCompare =  string.Compare(ms.challengeName, other.challengeName) < 0;

			if(datesComp || nameCompare)
			{
				break;
			}
			insertCount++;
		}
		availableChallenges.Insert(insertCount, ms);
	}

	void DisplayPage()
	{
		//figure out page count
		int count = currentPage * regs.Length;
		
		//in case we deleted the last member of a fully occupied page
		//check for possibility of out-of-page bounds
		while(currentPage > 0 && availableChallenges.Count <= count)
		{
			currentPage--;
			DisplayPage();
		}
		
		//now display the indexed saves
		for(int i = 0; i < regs.Length; i++)
		{
			//display the save if we can
			if(availableChallenges.Count > count + i)
			{
				Display(availableChallenges[count + i], i);
			}
			else //disable if there's no save available there
			{
				regs[i].mb.gameObject.SetActive(false);
				regs[i].current = null;
			}
		}
		
		//is the up button to go lower in the list going to be active with the current page
		upBtn.gameObject.SetActive(currentPage > 0);
		
		//complicated, but basically???? the way it works ??? is we need number of pages
		//starts at 1 ??, so there shouldn't be a zero. But this means at max per page
		//we have 0 excess, not 1, so we have to take one off.
		int endpage = availableChallenges.Count / regs.Length;
		if(availableChallenges.Count % regs.Length == 0)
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

	/// <summary>
	/// Fills slot i with fc; unplayable challenges show a hint and cannot be clicked unless delete
	/// mode is on.
	/// </summary>
	void Display(flamChallenge fc, int i)
	{
		regs[i].mb.gameObject.SetActive(true);

		CButton cb = regs[i];
		cb.current = fc;

		cb.saveName.text = fc.challengeName;
		cb.lastLoc.text = fc.mapName;

		menuMouseOver mmo = regs[i].mb.GetComponent<menuMouseOver>();

		if(fc.unplayable)
		{
			cb.lastLoc.text = "Unplayable";
			mmo.defaultText = "This challenge is unfinished!\nClick the edit button to edit it.";
			mmo.enabled = true;
			cb.mb.active = false;
		}
		else
		{
			mmo.defaultText = "Play this challenge.";
			cb.mb.active = true;
		}

		if(deleting)
		{
			cb.mb.active = true;
			cb.lastLoc.text = "Delete?";
			regs[i].editButton.gameObject.SetActive(false);
		}
		else
		{
			regs[i].editButton.gameObject.SetActive(true);
		}

		cb.time.text = string.Empty;

		
	}

	CButton MBToCB(menuButton mb)
	{
		return new CButton()
		{
			mb = mb,
			saveName = mb.transform.Find("Save Name").GetComponent<TextMesh>(),
			lastLoc = mb.transform.Find("Last Location").GetComponent<TextMesh>(),
			time = mb.transform.Find("Time").GetComponent<TextMesh>(),

			editButton = mb.transform.Find("EditBtn").GetComponent<menuButton>()
		};
	}

	/// <summary>
	/// Both load sounds play, then the challenge is handed to fgm before the scene changes.
	/// </summary>
	public void LoadChallengeEdit(flamChallenge gs)
	{
		soundPlayer.PlayFromResources(loadSound, 0.7f, 1);
		soundPlayer.PlayFromResources(loadSound2, 0.7f, 1);
		fgm.LoadChallenge(gs);

		loadingScreen.LoadLevel(-1, "challengeEditor", 0, false, true);
	}

	public void LoadChallengePlay(flamChallenge gs)
	{
		soundPlayer.PlayFromResources(loadSound, 0.7f, 1);
		soundPlayer.PlayFromResources(loadSound2, 0.7f, 1);
		fgm.LoadChallenge(gs);

		loadingScreen.LoadLevel(-1, "challengePlayer", 0, false, true);

	}
}
