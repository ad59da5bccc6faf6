/*
 * Runs the shop overlay. shopButton sets active and calls GetShopStateAndRefresh, which loads a
 * shop state by ID, from the save first and otherwise from the scene's shopLocation, and fills
 * five item buttons. Update greets the player when the shop opens, fades the background, slides
 * the camera in or out, closes the shop during cutscenes or other menus, and buys whatever is
 * clicked. LateUpdate closes the shop on Menu or the close button. Buy changes the state in place
 * and saves it through the current save, so stock persists.
 */
using UnityEngine;
using System;

public class shop : MonoBehaviour 
{
	/// <summary>
	/// These statics are read by other menus, and every static entry point reaches the component
	/// through inst.
	/// </summary>
	public static bool active = false;
	public static bool allowDuringCutscene;

	[System.Serializable]
	public class shopItem
	{
		public string itemName;
		public int numBought;
		/// <summary>
		/// A value of -1 means unlimited: Refresh shows no count, and Buy never lowers it. A value
		/// of 0 hides the item.
		/// </summary>
		public int numAvailable = -1;
		public int cost = 5;
	}

	[System.Serializable]
	public class shopState
	{
		public flamChar shopkeeper;
		public string[] greetings;
		public int ID;
		public shopItem[] items;
		public string[] conditions;
		public keyValPair[] requirements;

		public shopState()
		{
			// There is room for five items, which matches the five buttons that Refresh fills.
			items = new shopItem[5];
		}

		public bool Condition(string ss)
		{
			foreach (string s in conditions)
			{
				if (s == ss)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Every requirement must match the save, so an empty list means the shop is available.
		/// </summary>
		public bool Available()
		{
			for (int i = 0; i < requirements.Length; i++)
			{
				if (!requirements[i].IsInSave())
					return false;
			}
			return true;
		}
	}

	public static shopState defaultShopState;

	public Camera cam;

	public flamChar keeperChar;
	public TextMesh keeperNameText;
	public readOut dialogue;
	public dialogue_speaker speaker;

	public string[] greetings;

	public menuButton[] itemButtons;
	item[] items;
	public TextMesh[] itemNums;

	public itemDisplay currentItemDisplay;

	public TextMesh silver; 
	public TextMesh silverIcon; 

	public SpriteRenderer bg;

	public button closeButton;

	static shop inst;

	public int currentID;

	shopState currentState;

	bool b;
	bool prevActive;

	Coroutine currentFlicker;
	Coroutine currentFlicker2;

	Vector3 camPos = new Vector3(0, -3, -700);

	void Start()
	{
		// The static methods reach this instance through inst, which is assigned here.
		inst = this;
		allowDuringCutscene = false;
		active = false;
	}
	
	/// <summary>
	/// The state must be loaded before Refresh reads it, so these two calls must stay in this
	/// order.
	/// </summary>
	public static void GetShopStateAndRefresh( int id )
	{
		inst.currentID = id;
		inst.GetShopState();
		inst.Refresh();
	}

	void Refresh()
	{
		keeperChar = currentState.shopkeeper;
		keeperNameText.text = keeperChar.ToString();
		StartCoroutine( speaker.SwitchTo(keeperChar ) );
		// items is rebuilt alongside the buttons, so items[i] always belongs to button i.
		items = new item[5]; 

		for (int i = 0; i < 5; i++)
		{
			// A slot is hidden when it is missing, null, named with fewer than two characters, or
			// sold out.
			if (currentState.items.Length <= i ||
				currentState.items[i] == null ||
				currentState.items[i].itemName.Length < 2 ||
				currentState.items[i].numAvailable == 0)
			{
				itemButtons[i].gameObject.SetActive(false);
			}
			else
			{
				itemButtons[i].gameObject.SetActive(true);

				itemNums[i].text = string.Empty;
				if (currentState.items[i].numAvailable > 0)
					itemNums[i].text = currentState.items[i].numAvailable.ToString();
				
				// The name is looked up first as battle equipment and then as a key item.
				items[i] = getBattleEquipable.GetBattleEquipable( currentState.items[i].itemName );
				if (items[i] == null)
				{
					string s = currentState.items[i].itemName;
					item k = keyItem.GetKeyItem(s); 
					items[i] = k;
				}

				itemButtons[i].GetComponent<SpriteRenderer>().sprite = item.FindItemSprite( currentState.items[i].itemName );
			}
		}

		silver.text =  fgm.GetCaravan().silver.ToString(); 
	}

	void GetShopState()
	{
		// The saved state takes priority, and the scene's list is used only when nothing is saved
		// and a shopLocation exists.
		currentState = fgm.CurrentSave().GetShopState(currentID);
		if (currentState == null && shopLocation.inst != null)
		{
			currentState = shopLocation.GetShopState(currentID);
		}
	}

	public static void SetShopState(shopState ss)
	{
		inst.currentState = ss;
	}

	void SaveShopState()
	{
		fgm.CurrentSave().SaveShopState(currentState);
	}

	void Greet()
	{
		greetings = currentState.greetings;
		// Reseeding from the current millisecond resets Unity's shared random state before a
		// greeting is picked.
		UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
		dialogue.SetText( greetings[ UnityEngine.Random.Range( 0, greetings.Length ) ], 1f, false );
	}

	void Update()
	{
		if (silver.gameObject.activeSelf)
			silver.gameObject.SetActive(false);
		if (silverIcon.gameObject.activeSelf)
			silverIcon.gameObject.SetActive(false);

		// The greeting fires on the frame when active turns from false to true, before any of the
		// close checks below.
		if (active && !prevActive)
		{
			Greet();
		}

		if (fgm.cutscene && !allowDuringCutscene)
			active = false;

		if (active)
		{
			tools.MoveAlphaTo(bg, 0.5f, Time.deltaTime * 2);
		}
		else
		{
			tools.MoveAlphaTo(bg, 0f, Time.deltaTime * 2);
		}

		prevActive = active;

		// These closes happen after prevActive is stored, so this frame's background fade still
		// follows the open state.
		if (loadingScreen.LoadingScreenStillUp() || systemMenu.active || partyMenu.enabled)
			active = false;

		if (active)
		{
			// When open, the camera slides to camPos. When closed, it moves to a spot 700 units
			// higher, using a slower lerp.
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camPos, Time.deltaTime * 8);
		}
		else
		{
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camPos + new Vector3(0,700,0), Time.deltaTime * 5);
		}

		speaker.talking = !dialogue.done;
		
		item displayI = null;
		int overlap = -1;
		// Only the first visible button under the mouse counts. A click on it buys the item, and
		// its cost goes to the display, or -1 when no button is under the mouse.
		for (int i = 0; i < 5; i++)
		{
			if (itemButtons[i].gameObject.activeSelf)
			{
				if (itemButtons[i].MouseOver())
				{
					displayI = items[i];
					overlap = i;
					if (FInput.GetMouseButtonDown(0))
					{
						Buy(i);
					}
					break;
				}
			}
		}

		int cost = -1;
		if (overlap >= 0)
			cost = currentState.items[overlap].cost;

		currentItemDisplay.SetItem(displayI, null, cost);
	}

	void LateUpdate()
	{
		// The close sound plays only if the shop was open.
		if (Input.GetButtonUp("Menu") || closeButton.Click())
		{
			if (active)
			{
				soundPlayer.PlayFromResources( "sounds/equipConsumable", 1f, 1f );
			}
			active = false;
		}
	}

    void Buy(int i)
	{
		// A sold-out slot only hides its button.
		if (currentState.items[i].numAvailable == 0)
		{
			itemButtons[i].gameObject.SetActive(false);
			return;
		}

		// Without enough silver, the purchase is refused and the silver text and icon flicker. Any
		// earlier flickers are stopped first, so only one pair runs at a time.
		if (fgm.GetCaravan().silver < currentState.items[i].cost)
		{
			soundPlayer.PlayFromResources("sounds/deny", 1f, 1f);
			if (currentFlicker != null)
				StopCoroutine(currentFlicker);
			if (currentFlicker2 != null)
				StopCoroutine(currentFlicker2);
			currentFlicker = StartCoroutine( tools.FlickerText(silver, false) );
			currentFlicker2 = StartCoroutine( tools.FlickerText(silverIcon, false) );
			return;
		}

		// Unlimited stock (-1) skips this decrement.
		if (currentState.items[i].numAvailable > 0)
		{
			currentState.items[i].numAvailable--;
			itemNums[i].text = currentState.items[i].numAvailable.ToString();
		}
		

		fgm.GetCaravan().Pay(currentState.items[i].cost);
		silver.text =  fgm.GetCaravan().silver.ToString(); 
		currentState.items[i].numBought++;

		item instance = items[i];

		// The sound depends on the item type, and any other type, key items included, gets the key
		// sound.
		if (instance is battleWeapon)
		{
			soundPlayer.PlayFromResources("sounds/equipWeapon", 1f, 1f);
		}
		else if (instance is battleAccessory)
		{
			soundPlayer.PlayFromResources("sounds/equipAccessory", 1f, 1f);
		}
		else if (instance is battleConsumable)
		{
			soundPlayer.PlayFromResources("sounds/equipConsumable", 1f, 1f);
		}
		else
		{
			soundPlayer.PlayFromResources("sounds/equipKey", 1f, 1f);
		}

		if (instance is keyItem)
		{
			fgm.GetCaravan().AddKey((keyItem)instance);
		}
		else if (instance is battleEquipable)
		{
			fgm.GetCaravan().AddItem((battleEquipable)instance);
		}

        // The changed state is written back, so stock and purchase counts persist.
        SaveShopState();

		if (currentState.items[i].numAvailable == 0)
		{
			itemButtons[i].gameObject.SetActive(false);
			return;
		}
	}
}
