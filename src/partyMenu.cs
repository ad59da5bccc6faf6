/*
 * Runs a party screen with five parts: a grid of character buttons, a panel for the selected
 * member with weapon, accessory and consumable slots, a paged item list filtered by category, and
 * a rank-up panel that slides in beside it. Start records the home and hidden positions, then
 * launches DoStart, which finishes setup one frame later: it builds the buttons, picks the first
 * item category that is not empty, and calls StartDraft or StartNonDraft depending on whether
 * spawnAllies.inst exists. Each frame, Update syncs button state from the shared draft list,
 * slides the camera and panels, and handles hovering and clicks. LateUpdate then recounts drafted
 * buttons and records left clicks for double-click detection. Equipping, unequipping, switching
 * category and turning pages all end in RefreshItems, which rebuilds the item buttons from the
 * caravan inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class partyMenu : MonoBehaviour, NotifyOnSceneLoad
{
    /// <summary>
    /// While true, ChooseCharacter may add or remove draft members, Preparing() reports true, and
    /// darkOverlay fades out instead of dimming the scene.
    /// </summary>
    public bool preparationMenu;

    public rankUpScreen classUpgrade;
    public menuButton rankUpButton;

    public partyMenuMainCharDisplay mainChar;
    public partyMenuChar initialCharacterButton;
    public partyMenuItem initialItemButton;
    public GameObject initialItemSpotObject;
    /// <summary>
    /// Button i shows fgm.GetParty()[i]. Element 0 is initialCharacterButton itself, and later
    /// elements are clones of it.
    /// </summary>
    partyMenuChar[] chars;
    public SpriteRenderer darkOverlay;
    /// <summary>
    /// True while the rank-up panel is open. Update then aims the camera at rankCamPos, slides
    /// classUpgrade in and the item panel out.
    /// </summary>
    bool upgrading;
    /// <summary>
    /// Buttons for the current category and page only. Slots can stay null when fewer buttons are
    /// filled than the array holds, and every loop over this array skips null entries.
    /// </summary>
    partyMenuItem[] items;
    public Camera cam;
    /// <summary>
    /// Index into both chars and fgm.GetParty(). RefreshChar uses it to choose which member
    /// mainChar shows.
    /// </summary>
    int currentlySelected;
    public partyMenuChar[] Chars()
    {
        return chars;
    }
    public itemDisplay selectedItem;
    /// <summary>
    /// Static, so it is shared by every instance. It gates the camera sliding into view, and Update
    /// forces it false during cutscenes, loading screens and shops.
    /// </summary>
    public static bool enabled;
    public itemSortButton[] sortButtons;
    public Vector3 initialItemPosition;
    /// <summary>
    /// Update resets this to -1 before the item loop each frame, so it only holds an index for a
    /// click made in the current frame.
    /// </summary>
    int itemSelected = -1;
    /// <summary>
    /// Seconds since LateUpdate last recorded a left click. It starts at 500 so no double click can
    /// match before a first click. EquipClick and RegClick set it to 10 to mark a click as already
    /// used.
    /// </summary>
    float doubleClickTimer = 500;
    /// <summary>
    /// World position of the last recorded left click. EquipClick tests it against a collider to
    /// confirm that both clicks of a double click hit the same button.
    /// </summary>
    Vector2 lastClick = Vector2.zero;
    public int numCharButtonsPerRow = 5;
    public int numItemButtonsPerRow = 5;
    /// <summary>
    /// Page size for the item list. A button's page is its running index divided by this value,
    /// using integer division.
    /// </summary>
    static readonly int ITEMS_PER_PAGE = 18;

    public static partyMenu inst;

    public Color buttonReg, buttonHighlight, buttonSelect, buttonBackReg, buttonBackHighlight, buttonBackSelect, draftButtonReg, draftButtonBackReg, draftedReg, draftedSelected, draftedHighlighted;

    /// <summary>
    /// No range check is made here. RefreshChar indexes fgm.GetParty() with the value directly, so
    /// callers must pass a valid party index.
    /// </summary>
    public void SetCurrentlySelected(int o)
    {
        currentlySelected = o;
        RefreshChar();
    }

    public enum itemType { weapon, accessory, consumable, key, none };

    itemType currentItemType;

    /// <summary>
    /// Highlight sprites over the three equipment slots. Their colliders are also the click targets
    /// for unequipping.
    /// </summary>
    public SpriteRenderer wepHL;
    public SpriteRenderer accHL;
    public SpriteRenderer conHL;

    public Vector2 spaceBetweenCharButtons;
    public Vector2 spaceBetweenItemButtons;
    
    Collider2D currentWep;
    Collider2D currentAcc;
    Collider2D currentCon;

    /// <summary>
    /// Count of drafted members. Update copies it from draft.Count, and LateUpdate recounts it from
    /// the buttons' drafted flags.
    /// </summary>
    int numChosen;
    /// <summary>
    /// Ordered list of members chosen for battle. Update treats it as the source of truth and
    /// copies membership onto each button every frame.
    /// </summary>
    List<partyMember> draft;

    public partyMember[] GetDraft()
    {
        return draft.ToArray();
    }

    /// <summary>
    /// When true, each of the weapon, accessory and consumable lists begins with the items that
    /// party members are wearing, before the caravan's items.
    /// </summary>
    bool showHeldItems;

    public TextMesh silver;

    public TextMesh emptyNotifier;

    public TextMesh numDraftedText;

    public GameObject allItemStuff;

    public TextMesh pageDisplay;
    public menuButton pageUp, pageDown;
    /// <summary>
    /// One stored page per category, so switching category and back returns to the same page.
    /// RefreshItems clamps the stored page and writes it back.
    /// </summary>
    int toolPage, accPage, consPage, keyPage;

    public int GetNumChosen()
    {
        return numChosen;
    }

    void Awake()
    {
        // A second instance that finds an active inst returns here without taking over, and its
        // Start then destroys its game object.
        if(inst != null && inst.gameObject.activeSelf && inst != this)
        {
            return;
        }
        inst = this;
        // The shared flag starts false and is switched on at wake-up only for a preparation menu.
        enabled = false;
        cam.enabled = false;
        if (preparationMenu)
        {
            enabled = true;
        }

        // Slots 0, 1 and 2 of mainChar.items are the weapon, accessory and consumable slots. The
        // same indices are passed to mainChar.RefreshItems after an equipment change.
        currentWep = mainChar.items[0].GetComponent<Collider2D>();
        currentAcc = mainChar.items[1].GetComponent<Collider2D>();
        currentCon = mainChar.items[2].GetComponent<Collider2D>();

        classUpgrade.gameObject.SetActive(false);
    }

    public void OnSceneLoad()
    {
        
    }

    /// <summary>
    /// Filled in Start from the scene layout. Each hidden position is the home position moved 300
    /// units, and Update lerps between the two.
    /// </summary>
    Vector3 upgradeHome, upgradeHide, itemstuffHome, itemstuffHide;

    Vector3 hcamLoc;
    /// <summary>
    /// Camera target while the rank-up panel is open: 24 units to the right of the normal camera
    /// position.
    /// </summary>
    Vector3 rankCamPos;

    // Use this for initialization
    void Start()
    {
        // Same guard as Awake. A duplicate whose inst is still active destroys itself here, before
        // any positions are captured.
        if (inst != null && inst.gameObject.activeSelf && inst != this)
        {
            Destroy(gameObject);
            return;
        }
        inst = this;

        itemstuffHome = allItemStuff.transform.localPosition;
        // The item panel hides 300 units below its home position, and the rank-up panel hides 300
        // units above its own.
        itemstuffHide = itemstuffHome + new Vector3(0, -300, 0);
        upgradeHome = classUpgrade.transform.localPosition;
        upgradeHide = upgradeHome + new Vector3(0, 300, 0);

        classUpgrade.transform.localPosition = upgradeHide;

        hcamLoc = cam.transform.localPosition;

        // The camera starts 500 units above its home position, which is off screen. Update lowers
        // it only while enabled is true.
        cam.transform.localPosition = hcamLoc + new Vector3(0, 500, 0);

        cam.enabled = true;

        loadingScreen.AddRecipient(this);

        // Update compares manager.inst with this stored value each frame. A different manager
        // makes it reload the draft and run DoStart again.
        prevManager = manager.inst;

        if (classUpgrade != null)
        {
            upgrading = false;
        }

        StartCoroutine(DoStart());

        float h = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - silver.transform.position.x;
        rankCamPos = hcamLoc + new Vector3(24, 0, 0);
    }

    /// <summary>
    /// Also returns false when no instance exists, so callers elsewhere can use it without a null
    /// check.
    /// </summary>
    public static bool Preparing()
    {
        // A battle without a party menu (a challenge) has no preparation.
        return inst != null && inst.preparationMenu;
    }

    /// <summary>
    /// When the number of buttons no longer matches the party, this only rebuilds the buttons and
    /// returns. The draft is not filled on that call.
    /// </summary>
    public void StartDraft()
    {
        if(chars.Length != fgm.GetParty().Length)
        {
            ReconstructChars();
            return;
        }
        preparationMenu = true;

        // The draft is rebuilt from scratch. Members come first from the saved lastDraftOrder,
        // then from party order, until NumAlliesAllowed is reached. Example: with 3 allowed and a
        // saved order of {2,0}, the draft becomes buttons 2 and 0, then party index 0 is skipped
        // because it is already in the draft, and index 1 is added.
        draft = new List<partyMember>();
        int numAdded = 0;
        if (fgm.CurrentSave().lastDraftOrder != null)
        {
            for(int i = 0; i < fgm.CurrentSave().lastDraftOrder.Length; i++)
            {
                if (numAdded >= spawnAllies.inst.NumAlliesAllowed())
                {
                    break;
                }
                // ChooseCharacter toggles membership, so the Contains check stops a repeated index
                // in the saved order from removing a member it just added.
                if (!draft.Contains(chars[fgm.CurrentSave().lastDraftOrder[i]].current))
                {
                    // preparationMenu was set true above. Without that, ChooseCharacter would
                    // return at once and add nothing.
                    ChooseCharacter(chars[fgm.CurrentSave().lastDraftOrder[i]], true);
                    numAdded++;
                }
            }
        }
        for (int i = 0; i < fgm.GetParty().Length; i++)
        {
            if(numAdded >= spawnAllies.inst.NumAlliesAllowed())
            {
                break;
            }
            if (i > fgm.GetParty().Length || i > chars.Length)
            {
                break;
            }
            if (!draft.Contains(chars[i].current))
            {
                ChooseCharacter(chars[i], true);
                numAdded++;
            }
        }

        RefreshChar();
    }

    /// <summary>
    /// ChooseCharacter is called for every button already flagged as drafted, before
    /// preparationMenu is switched off. The calls only have an effect if preparationMenu was still
    /// true on entry.
    /// </summary>
    public void StartNonDraft()
    {
        int numAdded = 0;
        for (int i = 0; i < fgm.GetParty().Length; i++)
        {
            if (chars == null || chars.Length <= i)
            {
                break;
            }
            if (chars[i].drafted)
            {
                ChooseCharacter(chars[i], true);
                numAdded++;
            }
        }
        preparationMenu = false;
    }

    /// <summary>
    /// Party member 0 reuses the template button. Every other member gets a clone, laid out in rows
    /// of numCharButtonsPerRow. With 5 per row, buttons 1 to 4 step right by
    /// spaceBetweenCharButtons.x. At button 5 the counter reaches 5, so x returns to button 0's
    /// column, y moves by spaceBetweenCharButtons.y, and the row restarts.
    /// </summary>
    public void RefreshAllChars()
    {
        chars = new partyMenuChar[fgm.GetParty().Length];

        chars[0] = initialCharacterButton;
        chars[0].SetPartyMember(fgm.GetParty()[0]);

        Vector3 position = chars[0].transform.localPosition;

        int numChosenPosition = 1;
        for (int i = 1; i < chars.Length; i++)
        {
            position += new Vector3(spaceBetweenCharButtons.x, 0, 0);

            if(numChosenPosition >= numCharButtonsPerRow)
            {
                position = new Vector3(chars[0].transform.localPosition.x, position.y + spaceBetweenCharButtons.y, position.z);
                numChosenPosition = 0;
            }

            if (chars[i] != null && chars[i].gameObject != null)
            {
                Destroy(chars[i].gameObject);
            }

            // Cloning the template copies its current look. SetPartyMember below then replaces the
            // member it shows.
            chars[i] = Instantiate(initialCharacterButton.gameObject).GetComponent<partyMenuChar>();

            // Buttons are parented to this menu so their localPosition is measured in the menu's
            // space.
            chars[i].transform.parent = this.transform;

            chars[i].transform.localPosition = position;

            chars[i].SetPartyMember(fgm.GetParty()[i]);

            numChosenPosition++;
        }
        RefreshChar();
    }

    /// <summary>
    /// Everything after the first yield runs on the next frame. This is also where Set is cleared,
    /// so the body of Update is skipped until then.
    /// </summary>
    IEnumerator DoStart()
    {
        yield return true;

        // While Set is true, Update returns before the camera, button and item handling. Clearing
        // it here enables all of that.
        Set = false;// dont ask

        // The spot object only marks where the first item button goes. Its position is copied
        // before it is hidden.
        initialItemPosition = initialItemSpotObject.transform.localPosition;

        initialItemSpotObject.gameObject.SetActive(false);

        if (silver != null)
        {
            silver.text = fgm.GetCaravan().silver.ToString();
        }

        // Clones from an earlier run are destroyed, and index 0 is kept as the template. This
        // matters when a manager change runs DoStart again.
        if(chars != null)
        {
            for (int i = 1; i < chars.Length; i++)
            {
                Destroy(chars[i].gameObject);
            }
        }
        RefreshAllChars();

        // RefreshItems writes a message longer than 2 characters into emptyNotifier when a
        // category is empty. The chain tries weapon, then accessory, then consumable, and falls
        // back to weapon when all three are empty.
        RefreshItems(itemType.weapon);
        if (emptyNotifier.text.Length > 2)
        {
            currentItemType = itemType.accessory;
            RefreshItems(itemType.accessory);
            if (emptyNotifier.text.Length > 2)
            {
                RefreshItems(itemType.consumable);
                currentItemType = itemType.consumable;
                if (emptyNotifier.text.Length > 2)
                {
                    RefreshItems(itemType.weapon);
                    currentItemType = itemType.weapon;
                }
            }
        }

        // With no spawnAllies there is no ally limit to respect, so no draft is built.
        if (spawnAllies.inst == null)
        {
            prevManager = manager.inst;
            StartNonDraft();
        }
        else
        {
            prevManager = manager.inst;
            StartDraft();
        }
    }

    /// <summary>
    /// Re-binds every button to the party member at its index, so equipment changes show on the
    /// buttons. It does nothing before DoStart has built chars.
    /// </summary>
    public void RefreshChars ()
    {
        if (chars == null)
        {
            return;
        }
        // A change in party size is handed to ReconstructChars instead of re-binding, because
        // indexing fgm.GetParty() with the old length could go past its end.
        if(chars.Length != fgm.GetParty().Length)
        {
            ReconstructChars();
            return;
        }
        for(int i = 0; i < chars.Length; i++)
        {
            chars[i].SetPartyMember(fgm.GetParty()[i]);
        }
    }

    /// <summary>
    /// Buttons at indices that still exist are kept and re-bound in place with their existing
    /// positions. Only buttons added for new members are placed, using the same row wrapping as
    /// RefreshAllChars.
    /// </summary>
    void ReconstructChars()
    {
        if(chars[0] == null)
        {
            return;
        }
        partyMenuChar[] old = chars;
        chars = new partyMenuChar[fgm.GetParty().Length];
        Vector3 position = old[0].transform.localPosition;
        int numChosenPosition = 0;
        // Here the counter starts at 0 and the position advances after each button. So, as in
        // RefreshAllChars, a row wraps after numCharButtonsPerRow buttons.
        for (int i = 0; i < chars.Length; i++)
        {
            if(numChosenPosition >= numCharButtonsPerRow)
            {
                position = new Vector3(chars[0].transform.localPosition.x, position.y + spaceBetweenCharButtons.y, position.z);
                numChosenPosition = 0;
            }

            if (i < old.Length)
            {
                chars[i] = old[i];

                chars[i].SetPartyMember(fgm.GetParty()[i]);
            }
            else
            {
                chars[i] = Instantiate(initialCharacterButton.gameObject).GetComponent<partyMenuChar>();

                chars[i].transform.parent = this.transform;

                chars[i].transform.localPosition = position;

                chars[i].SetPartyMember(fgm.GetParty()[i]);
            }

            position += new Vector3(spaceBetweenCharButtons.x, 0, 0);

            numChosenPosition++;
        }

        // Keeps the selection valid after the party shrinks. Example: selected index 6 with a
        // party now of 4 becomes 3.
        currentlySelected = Mathf.Clamp(currentlySelected, 0, chars.Length - 1);
        RefreshChar();
    }

    /// <summary>
    /// Rebuilds the draft without null entries, keeping the order of the members that remain.
    /// </summary>
    void SortDraft ()
    {
        List<partyMember> newDraft = new List<partyMember>();

        int added = 0;
        for (int i = 0; i < draft.Count; i++)
        {
            if(draft[i] != null)
            {
                newDraft.Add(draft[i]);
            }
        }

        draft = newDraft;
    }

    /// <summary>
    /// Toggles a member's place in the draft. A member already in it is removed. A new member is
    /// refused with the deny sound once numChosen reaches NumAlliesAllowed, and added otherwise.
    /// Adding needs spawnAllies.inst to exist. Example: with a limit of 3 and 3 drafted, a fourth
    /// member is refused, while clicking one of the three removes it.
    /// </summary>
    void ChooseCharacter (partyMenuChar pmc, bool noSound=false)
    {
        if(preparationMenu == false)
        {
            return;
        }

        int draftContainsThis = -1;
        for(int i = 0; i < draft.Count; i++)
        {
            if (draft[i] == pmc.current)
            {
                draftContainsThis = i;
                break;
            }
        }

        // numChosen is taken from the draft before the change. The drafted flag is then used to
        // adjust it, so it is not counted twice.
        numChosen = draft.Count;

        if(draftContainsThis != -1)
        {
            draft.RemoveAt(draftContainsThis);
            if (!noSound)
            {
                soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
            }
            pmc.draftParticles.Stop();
            pmc.pin.enabled = false;
            if (pmc.drafted)
            {
                numChosen--;
            }
            pmc.drafted = false;
            SortDraft();
        }
        else if (numChosen >= spawnAllies.inst.NumAlliesAllowed())
        {
            if (!noSound)
            {
                soundPlayer.PlayFromResources("sounds/deny", 1, 1);
            }
        }
        else
        {
            if (!noSound)
            {
                soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
            }
            draft.Add(pmc.current);
            SortDraft();
            if (!pmc.drafted)
            {
                numChosen++;
            }
            pmc.draftParticles.Play();
            pmc.pin.enabled = true;
            pmc.drafted = true;
        }
    }
    
    /// <summary>
    /// Shows the current category again. If that leaves the list empty, it falls back in the order
    /// weapon, consumable, weapon.
    /// </summary>
    void DoTheRefresh ()
    {
        RefreshItems(currentItemType);
        if (emptyNotifier.text.Length > 2)
        {
            if (emptyNotifier.text.Length > 2)
            {
                currentItemType = itemType.weapon;
                RefreshItems(itemType.weapon);
                if (emptyNotifier.text.Length > 2)
                {
                    RefreshItems(itemType.consumable);
                    currentItemType = itemType.consumable;
                    if (emptyNotifier.text.Length > 2)
                    {
                        RefreshItems(itemType.weapon);
                        currentItemType = itemType.weapon;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Page up subtracts 1 and page down adds 1 for the current category. Bounds are not checked
    /// here: RefreshItems clamps the result. For example, -1 becomes 0 and is written back.
    /// </summary>
    void ItemPageUpdate ()
    {
        if (pageUp.ClickOff() || pageDown.ClickOff())
        {
            int mod = -1;
            if (pageDown.ClickOff())
            {
                mod = 1;
            }
            switch (currentItemType)
            {
                case itemType.weapon:
                    toolPage += mod;
                    soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
                    break;
                case itemType.accessory:
                    accPage += mod;
                    soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
                    break;
                case itemType.consumable:
                    soundPlayer.PlayFromResources("sounds/equipConsumable", 1, 1);
                    consPage += mod;
                    break;
                case itemType.key:
                    soundPlayer.PlayFromResources("sounds/equipKey", 1, 1);
                    keyPage += mod;
                    break;
            }
            RefreshItems(currentItemType);
        }
    }

    /// <summary>
    /// Manager seen on the previous check. A change makes Update reset the draft and restart setup.
    /// </summary>
    manager prevManager;

    void Update()
    {
        if (inst == null)
        {
            inst = this;
        }

        // The camera is re-enabled whenever the menu, the world map avatar or the preparations
        // menu is active.
        if (enabled || worldMapAvatar.inst != null || preparationsMenu.preparing)
        {
            cam.enabled = true;
        }

        // If Update runs before a draft exists, the draft is seeded from the save's
        // lastDraftOrder. Each entry there is an index into fgm.GetParty().
        if (draft == null)
        {
            draft = new List<partyMember>();
            if (fgm.CurrentSave().lastDraftOrder != null)
            {
                foreach(int i in fgm.CurrentSave().lastDraftOrder)
                {
                    draft.Add(fgm.GetParty()[i]);
                }
            }
        }

        ItemPageUpdate();

        // After a manager change, setup runs again from DoStart and the rest of this frame is
        // skipped, so stale buttons are not processed.
        if (manager.inst != prevManager)
        {
            draft = new List<partyMember>();
            if (fgm.CurrentSave().lastDraftOrder != null)
            {
                foreach (int i in fgm.CurrentSave().lastDraftOrder)
                {
                    draft.Add(fgm.GetParty()[i]);
                }
            }
            prevManager = manager.inst;
            StartCoroutine(DoStart());
            return;
        }

        // The count is recorded before trimming, so a trim that empties a list that had members
        // can be told apart from a list that was already empty.
        int originalCount = draft.Count;
        // removing chosen characters that exceed current limit of draft
        if (Preparing())
        {
            // Members are trimmed from the end, keeping the earliest picks. Example: with 2
            // allowed, {A,B,C,D} becomes {A,B}.
            while (draft.Count > spawnAllies.inst.NumAlliesAllowed())
            {
                partyMember removalMember = draft[draft.Count - 1];
                draft.RemoveAt(draft.Count - 1);
            }
        }
        // If trimming emptied the list, for example when 0 allies are allowed, button 0's member
        // is put back so the draft keeps at least one member.
        if (draft.Count == 0 && originalCount > 0)
        {
            draft.Add(chars[0].current);
        }

        // Each button's drafted flag, pin and particles follow draft membership every frame. Pins
        // and particles are switched on only while Preparing() is true.
        if (chars != null)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                if (draft.Contains(chars[i].current))
                {
                    chars[i].drafted = true;
                    if (Preparing())
                    {
                        chars[i].pin.enabled = true;
                        if (!chars[i].draftParticles.isPlaying)
                        {
                            chars[i].draftParticles.Play();
                        }
                    }
                }
                else
                {
                    chars[i].pin.enabled = false;
                    chars[i].drafted = false;
                    if (chars[i].draftParticles.isPlaying)
                    {
                        chars[i].draftParticles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                    }
                }
            }
        }

        numChosen = draft.Count;

        // DoTheRefresh runs once each time enabled turns from false to true, not on every enabled
        // frame.
        if (enabled != prevEnabled)
        {
            prevEnabled = enabled;
            if (enabled)
            {
                DoTheRefresh();
            }
        }

        if (silver != null)
        {
            silver.text = fgm.GetCaravan().silver.ToString();
        }

        // Set stays true until the deferred part of DoStart runs, so nothing below this point runs
        // before the buttons exist.
        if (Set)
        {
            return;
        }

        if(classUpgrade != null)
        {
            ClassUpgradeUpdate();
        }
        // When the selection changes, the selected button's background colour is taken from that
        // member's drawn hair colour.
        if(currentlySelected != prevI)
        {
            charBackSelect = chars[currentlySelected].drawer.current.hairColor;
            prevI = currentlySelected;
        }        

        // Cleared every frame and set by clicks that select a character or item. LateUpdate clears
        // the item display for left clicks that did not set it.
        selectingThisUpdate = false;

        // A Lerp with a factor of deltaTime times a speed moves each object a fraction of the
        // remaining distance every frame, so it eases in. A panel is switched inactive once it is
        // within 1 unit of its hidden spot.
        if (enabled)
        {
            Vector3 camLoc = hcamLoc;
            float speed = 12;
            if (classUpgrade != null && upgrading)
            {
                camLoc = rankCamPos;
                speed = 10;
                if (!classUpgrade.gameObject.activeSelf)
                {
                    classUpgrade.transform.localPosition = upgradeHide;
                    classUpgrade.gameObject.SetActive(true);
                }
                // The rank-up panel uses a factor of 16 and the item panel a factor of 7, so the
                // rank-up panel arrives faster than the item panel leaves.
                classUpgrade.transform.localPosition = Vector3.Lerp(classUpgrade.transform.localPosition, upgradeHome, Time.deltaTime * 16);
                allItemStuff.transform.localPosition = Vector3.Lerp(allItemStuff.transform.localPosition, itemstuffHide, Time.deltaTime * 7);
                if ((allItemStuff.transform.localPosition - itemstuffHide).magnitude < 1)
                {
                    allItemStuff.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!allItemStuff.gameObject.activeSelf)
                {
                    allItemStuff.transform.localPosition = itemstuffHide;
                    allItemStuff.gameObject.SetActive(true);
                }
                classUpgrade.transform.localPosition = Vector3.Lerp(classUpgrade.transform.localPosition, upgradeHide, Time.deltaTime * 7);
                allItemStuff.transform.localPosition = Vector3.Lerp(allItemStuff.transform.localPosition, itemstuffHome, Time.deltaTime * 16);
                if ((classUpgrade.transform.localPosition - upgradeHide).magnitude < 1)
                {
                    classUpgrade.gameObject.SetActive(false);
                }
            }
            cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camLoc, Time.deltaTime * speed);
        }
        else
        {
            // When the menu is disabled, the camera eases toward a point 500 units above its
            // target, which puts it off screen again.
            Vector3 camLoc = hcamLoc;
            float speed = 12;
            if (classUpgrade != null && upgrading)
            {
                camLoc = rankCamPos;
                speed = 10;
            }
            cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camLoc + new Vector3(0, 500, 0), Time.deltaTime * 12);
        }

        Color c;
        Color charBACK;
        // The scene is dimmed to half opacity only for a menu that is enabled and not in
        // preparation mode.
        if (enabled && !preparationMenu)
        {
            tools.MoveAlphaTo(darkOverlay, 0.5f, Time.deltaTime * 2);
        }
        else
        {
            tools.MoveAlphaTo(darkOverlay, 0, Time.deltaTime * 2);
        }

        // Once the camera has risen more than 350 units above home, the menu counts as closed and
        // the rank-up state is dropped.
        if (cam.transform.localPosition.y > hcamLoc.y + 350 && classUpgrade != null && upgrading)
        {
            upgrading = false;
        }

        if (fgm.cutscene || loadingScreen.LoadingScreenStillUp() || shop.active)
        {
            enabled = false;
        }

        // Mouse position in world space, tested against the character button colliders.
        Vector2 mp = cam.ScreenToWorldPoint(FInput.mousePosition);
        doubleClickTimer += Time.deltaTime;
        for (int i = 0; i < chars.Length; i++)
        {
            // Colours are layered: the draft defaults first, then drafted, then the selected or
            // hovered variants. Outside preparation, drafted is treated as false so it has no
            // effect on colour.
            c = draftButtonReg;
            charBACK = draftButtonBackReg;
            bool drafted = chars[i].drafted;
            if (!Preparing())
            {
                drafted = false;
            }
            if (drafted)
            {
                c = draftedReg;
            }
            if (i == currentlySelected)
            {
                c = buttonSelect;
                charBACK = charBackSelect;
                tools.MoveAlphaTo(chars[i].selected, 0.85f, Time.deltaTime * 8);
                if (drafted)
                {
                    c = draftedSelected;
                }
                // On the selected button, a right click or a double left click in the same place
                // toggles the draft. For a double click, the gap is 0.5 s measured by
                // doubleClickTimer.
                if (chars[i].col.OverlapPoint(mp) && EquipClick(chars[i].col))
                {
                    currentlySelected = i;
                    ChooseCharacter(chars[i]);
                }
            }
            else if (chars[i].col.OverlapPoint(mp))
            {
                c = buttonHighlight;
                charBACK = buttonBackHighlight;
                tools.MoveAlphaTo(chars[i].selected, 0.35f, Time.deltaTime * 8);
                if (drafted) // highlighting
                {
                    c = draftedHighlighted;
                }
                // On a hovered button that is not selected, a right click toggles the draft. A
                // plain left press only selects it below. The second click of a double click then
                // lands in the selected-button branch on the next click.
                if (EquipClick(chars[i].col))
                {
                    ChooseCharacter(chars[i]);
                    currentlySelected = i;
                }
                if (FInput.GetMouseButtonDown(0))
                {
                    selectingThisUpdate = true;
                    currentlySelected = i;
                    RefreshChar();
                }
            }
            else if (chars[i].draftParticles.isPlaying)
            {
                c = draftedReg;
                tools.MoveAlphaTo(chars[i].selected, 0, Time.deltaTime * 8);
            }
            else
            {
                tools.MoveAlphaTo(chars[i].selected, 0, Time.deltaTime * 8);
            }
            // Front and back colours ease toward the chosen target at a factor of deltaTime × 15
            // instead of changing at once.
            chars[i].front.color = Color.Lerp(chars[i].front.color, c, Time.deltaTime * 15);
            chars[i].back.color = Color.Lerp(chars[i].back.color, charBACK, Time.deltaTime * 15);
        }

        // Each occupied equipment slot behaves the same way: hovering shows its item in
        // selectedItem and sets highlighting. Any left or right click sends the item to the
        // caravan, then refreshes that slot, the item list and the character buttons.
        partyMember pm = mainChar.currentPM;

        if (pm.currentWeapon != null)
        {
            if (wepHL.GetComponent<Collider2D>().OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                wepHL.color = Color.Lerp(wepHL.color, new Color(1, 1, 1, 0.5f), Time.deltaTime * 16);
                selectedItem.SetItem(pm.currentWeapon, null, -1);
                highlighting = true;
                if (EquipClick(wepHL.GetComponent<Collider2D>(), true))
                {
                    fgm.GetCaravan().AddItem(pm.currentWeapon);
                    pm.currentWeapon = null;
                    soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
                    // Index 0 is the weapon slot, matching mainChar.items[0] used in Awake.
                    mainChar.RefreshItems(0);
                    RefreshItems(currentItemType);
                    RefreshChars();
                }
            }
            else
            {
                wepHL.color = Color.Lerp(wepHL.color, new Color(1, 1, 1, 0), Time.deltaTime * 16);
            }
        }
        else
        {
            wepHL.color = Color.Lerp(wepHL.color, new Color(1, 1, 1, 0), Time.deltaTime * 16);
        }
        if (pm.currentAccessory != null)
        {
            if (accHL.GetComponent<Collider2D>().OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                selectedItem.SetItem(pm.currentAccessory, null, -1);
                highlighting = true;
                accHL.color = Color.Lerp(accHL.color, new Color(1, 1, 1, 0.5f), Time.deltaTime * 16);
                if (EquipClick(accHL.GetComponent<Collider2D>(), true))
                {
                    fgm.GetCaravan().AddItem(pm.currentAccessory);
                    pm.currentAccessory = null;
                    soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
                    mainChar.RefreshItems(1);
                    RefreshItems(currentItemType);
                    RefreshChars();
                }
            }
            else
            {
                accHL.color = Color.Lerp(accHL.color, new Color(1, 1, 1, 0), Time.deltaTime * 16);
            }
        }
        else
        {
            accHL.color = Color.Lerp(accHL.color, new Color(1, 1, 1, 0), Time.deltaTime * 16);
        }
        if (pm.currentConsumable != null)
        {
            if (conHL.GetComponent<Collider2D>().OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                selectedItem.SetItem(pm.currentConsumable, null, -1);
                highlighting = true;
                conHL.color = Color.Lerp(conHL.color, new Color(1, 1, 1, 0.5f), Time.deltaTime * 16);
                if (EquipClick(conHL.GetComponent<Collider2D>(), true))
                {
                    fgm.GetCaravan().AddItem(pm.currentConsumable);
                    pm.currentConsumable = null;
                    soundPlayer.PlayFromResources("sounds/equipConsumable", 1, 1);
                    mainChar.RefreshItems(2);
                    RefreshItems(currentItemType);
                    RefreshChars();
                }
            }
            else
            {
                conHL.color = Color.Lerp(conHL.color, new Color(1, 1, 1, 0), Time.deltaTime * 16);
            }
        }
        else
        {
            conHL.color = Color.Lerp(conHL.color, new Color(1, 1, 1, 0), Time.deltaTime * 16);
        }

        // highlighting was set by the slot hovers above. It is used here to decide whether
        // selectedItem should be cleared, then reset before the item buttons set it again.
        itemSelected = -1;
        if (!highlighting)
        {
            selectedItem.SetItem(null, null, -1);
        }
        highlighting = false;
        // Item buttons use a clear colour unless hovered or clicked. Hovering also shows that item
        // in selectedItem.
        for (int i = 0; i < items.Length; i++)
        {
            c = Color.clear;
            if (items[i] == null)
            {
                continue;
            }
            if (i == itemSelected)
            {
                c = buttonSelect;
            }
            else if (items[i].col.OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                c = buttonHighlight;
                highlighting = true;
                selectedItem.SetItem(items[i].current, null, -1);
                if (FInput.GetMouseButtonDown(0))
                {
                    // click
                    selectingThisUpdate = true;
                    itemSelected = i;
                }
            }
            items[i].fore.color = Color.Lerp(items[i].fore.color, c, Time.deltaTime * 15);
            if (items[i].col.OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                // RegClick does not test the collider, so the hover test just above decides which
                // button was clicked. Key items cannot be equipped from the list.
                if (RegClick(items[i].col) && (currentItemType != itemType.key))
                {
                    EquipFromList(items[i]);
                }
            }
        }
        // When no hover set selectedItem this frame, an item clicked this frame stays on display.
        if (items != null)
        {
            if (!highlighting)
            {
                if (itemSelected > 0 && itemSelected < items.Length)
                {
                    selectedItem.SetItem(items[itemSelected].current, null, -1);
                }
            }
        }
        // Sort buttons map by index: 0 weapon, 1 accessory, 2 consumable, 3 key, and 4 the
        // held-items toggle, which is tagged none. No shown code sets currentItemType to none, so
        // button 4's look comes from showHeldItems.
        for (int i = 0; i < sortButtons.Length; i++)
        {
            c = buttonReg;
            itemType t = itemType.weapon;
            if (i == 1)
            {
                t = itemType.accessory;
            }
            if (i == 2)
            {
                t = itemType.consumable;
            }
            if(i == 3)
            {
                t = itemType.key;
            }
            if(i == 4)
            {
                t = itemType.none;
            }
            // cm is the tint of the button's icon sprite. It is 0.6 alpha by default, 0.3 when
            // idle, and full white for an active held-items toggle.
            Color cm = new Color(1, 1, 1, 0.6f);
            if (currentItemType == t)
            {
                c = buttonSelect;
            }
            else if (sortButtons[i].col.OverlapPoint(cam.ScreenToWorldPoint(FInput.mousePosition)))
            {
                c = buttonHighlight;
                if (i == 4)
                {
                    if (showHeldItems)
                    {
                        c = Color.white;
                    }
                    else
                    {
                        c = new Color(.7f, .7f, .7f, 1);
                    }
                }
                if (FInput.GetMouseButtonDown(0))
                {
                    if (i == 4)
                    {
                        // The toggle keeps the current category and lists it again with or without
                        // worn items. Setting t to the current category makes the sound below
                        // match the list being shown.
                        showHeldItems = !showHeldItems;
                        RefreshItems(currentItemType);
                        t = currentItemType;
                    }
                    else
                    {
                        // Switching category clears any item selection, so a stale index is not
                        // shown against the new list.
                        currentItemType = t;
                        itemSelected = -1;
                        RefreshItems(t);
                    }
                    if (t == itemType.weapon)
                    {
                        soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
                    }
                    else if(t == itemType.accessory)
                    {
                        soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
                    }
                    else if(t == itemType.consumable)
                    {
                        soundPlayer.PlayFromResources("sounds/equipConsumable", 1, 1);
                    }
                    else
                    {
                        soundPlayer.PlayFromResources("sounds/equipKey", 1, 1);
                    }
                }
            }
            else
            {
                cm = new Color(1, 1, 1, 0.3f);
                if(i == 4)
                {
                    if (showHeldItems)
                    {
                        cm = Color.white;
                        c = buttonSelect;
                    }
                }
            }
            sortButtons[i].fore.color = Color.Lerp(sortButtons[i].fore.color, c, Time.deltaTime * 15);
            sortButtons[i].sprite.color = Color.Lerp(sortButtons[i].sprite.color, cm, Time.deltaTime * 15);
        }
    }

    /// <summary>
    /// The rank-up button exists only while the shown member can be promoted. Its label reads
    /// Promote or Cancel depending on whether the panel is open. Losing eligibility closes the
    /// panel.
    /// </summary>
    void ClassUpgradeUpdate()
    {
        partyMember pm = mainChar.currentPM;

        if (pm.CanUpgrade())
        {
            rankUpButton.gameObject.SetActive(true);
            if (!upgrading)
            {
                rankUpButton.texts[0].text = "Promote";
            }
            else
            {
                rankUpButton.texts[0].text = "Cancel";
            }
            if (rankUpButton.ClickOn())
            {
                // When the panel opens, it is aimed at the current member. When it closes, the
                // item panel is reactivated so Update can slide it back home.
                upgrading = !upgrading;
                if (upgrading)
                {
                    soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
                    classUpgrade.gameObject.SetActive(true);
                    classUpgrade.SetCharacter(pm);
                }
                else
                {
                    soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
                    allItemStuff.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            rankUpButton.gameObject.SetActive(false);
            upgrading = false;
        }
    }

    bool selectingThisUpdate;
    /// <summary>
    /// Value of enabled on the previous frame, used to detect the false-to-true change.
    /// </summary>
    bool prevEnabled;
    /// <summary>
    /// Last selection whose background colour was read. Starting at -1 forces a read on the first
    /// frame.
    /// </summary>
    int prevI = -1;
    /// <summary>
    /// Starts true so the body of Update waits for DoStart.
    /// </summary>
    bool Set = true;
    /// <summary>
    /// Runs after every Update, so the counts and click records reflect this frame's changes.
    /// </summary>
    void LateUpdate ()
    {
        if(numDraftedText != null)
        {
            if (spawnAllies.inst != null)
            {
                // Draft counter text, for example "2/4" with 2 drafted and 4 allowed. It is blank
                // when there is no ally limit.
                int chosen = numChosen;
                int max = spawnAllies.inst.NumAlliesAllowed();

                numDraftedText.text = chosen.ToString() + "/" + max;
            }
            else
            {
                numDraftedText.text = string.Empty;
            }
        }

        // numChosen is recounted from the buttons' drafted flags, which Update has just synced
        // with the draft.
        if(chars != null)
        {
            numChosen = 0;
            foreach (partyMenuChar c in chars)
            {
                if (c.drafted)
                {
                    numChosen++;
                }
            }
        }

        // A left click that selected nothing clears the item display and the selection.
        if (FInput.GetMouseButtonDown(0) && !selectingThisUpdate)
        {
            selectedItem.SetItem(null, null, -1);
            itemSelected = -1;
        }

        // A click already used by EquipClick or RegClick leaves the timer at 10 and is not
        // recorded, so it cannot start a new double click. Example: clicking button B at 0 s
        // selects it and records the click. A second click on B at 0.3 s passes EquipClick's 0.5 s
        // test and toggles B's draft.
        if (FInput.GetMouseButtonDown(0) && doubleClickTimer != 10)
        {
            doubleClickTimer = 0;
            lastClick = cam.ScreenToWorldPoint(FInput.mousePosition);
        }
    }

    bool EquipClick(Collider2D c, bool allowLeftClick = false)
    {
        // Any right click counts. A left click counts when allowLeftClick is true, or when it is
        // the second click of a double click that falls inside c.
        bool value = FInput.GetMouseButtonDown(1) || (FInput.GetMouseButtonDown(0) && allowLeftClick) || (FInput.GetMouseButtonDown(0) && doubleClickTimer < 0.5f && c.OverlapPoint(lastClick));
        if (value)
        {
            doubleClickTimer = 10;
        }
        return value;
    }

    /// <summary>
    /// Counts any left or right press without testing c, so callers must check hovering themselves.
    /// Like EquipClick, it marks the click as used.
    /// </summary>
    bool RegClick(Collider2D c)
    {
        bool value = (FInput.GetMouseButtonDown(1) || FInput.GetMouseButtonDown(0));
        if (value)
        {
            doubleClickTimer = 10;
        }
        return value;
    }

    /// <summary>
    /// Plays a sound for the item's type, then equips the clicked item on the shown member. If the
    /// member already wears it, the item goes back to the caravan instead. The index passed to
    /// mainChar.RefreshItems is 0, 1 or 2 for a weapon, accessory or consumable, and -1 otherwise.
    /// </summary>
    void EquipFromList(partyMenuItem pmi)
    {
        if(pmi.current is battleWeapon)
        {
            jobVal job = jobVal.GetJob(mainChar.currentPM.job.ToString().ToLower());
            bool metReq = false;
            metReq = true;
            if (!metReq)
            {
                soundPlayer.PlayFromResources("sounds/deny", 1, 1);
                return;
            }
            else
            {
                soundPlayer.PlayFromResources("sounds/equipWeapon", 1, 1);
            }
        }
        else if(pmi.current is battleAccessory)
        {
            soundPlayer.PlayFromResources("sounds/equipAccessory", 1, 1);
        }
        else
        {
            soundPlayer.PlayFromResources("sounds/equipConsumable", 1, 1);
        }

        // Clicking an item the shown member wears acts as unequipping it. The item is added to the
        // caravan before Dequip removes it from the member.
        if (pmi.currentOwner == mainChar.currentPM)
        {
            battleEquipable dequipped = (battleEquipable)pmi.current;
            fgm.GetCaravan().AddItem((battleEquipable)pmi.current);
            pmi.currentOwner.Dequip((battleEquipable)pmi.current);
            int index = -1;
            if(dequipped is battleWeapon)
            {
                index = 0;
            }
            else if(dequipped is battleAccessory)
            {
                index = 1;
            }
            else if(dequipped is battleConsumable)
            {
                index = 2;
            }
            mainChar.RefreshItems(index);
            RefreshItems(currentItemType);
            RefreshChars();
            return;
        }


        // An item worn by another member is taken off them. An item from storage is removed from
        // the caravan entry that refToInventory points to. Either way, the item is in only one
        // place once it is equipped.
        partyMember oldOwner = pmi.currentOwner;
        // dequip if it was equipped, it wont be if in storage
        if (pmi.currentOwner != null)
        {
            pmi.currentOwner.Dequip((battleEquipable)pmi.current);
        }
        else
        {
            fgm.GetCaravan().RemoveItemNum(pmi.refToInventory);
        }

        // equip what you clicked on
        battleEquipable previous = mainChar.currentPM.AddItem((battleEquipable)pmi.current);
        // AddItem returns whatever the new item displaced from its slot, and that item goes back
        // into the caravan.
        if (previous != null)
        {
            fgm.GetCaravan().AddItem(previous);
        }
        // The slot index is worked out from the displaced item, so it stays -1 when the slot was
        // empty before.
        int ind = -1;
        if (previous is battleWeapon)
        {
            ind = 0;
        }
        else if (previous is battleAccessory)
        {
            ind = 1;
        }
        else if (previous is battleConsumable)
        {
            ind = 2;
        }
        mainChar.RefreshItems(ind);
        RefreshItems(currentItemType);
        RefreshChars();
    }

    /// <summary>
    /// Shows the member at currentlySelected. If the rank-up panel is open, it is retargeted to
    /// that member, or closed if the member cannot be promoted.
    /// </summary>
    public void RefreshChar ()
    {
        mainChar.SetPartyMember(fgm.GetParty()[currentlySelected]);
        if (classUpgrade != null && upgrading)
        {
            if (fgm.GetParty()[currentlySelected].CanUpgrade())
            {
                classUpgrade.SetCharacter(fgm.GetParty()[currentlySelected]);
            }
            else
            {
                upgrading = false;
            }
        }
    }

    public Vector2 GetMousePos()
    {
        return cam.ScreenToWorldPoint(FInput.mousePosition);
    }

    bool highlighting;
    Color charBackSelect;

    /// <summary>
    /// Rebuilds the list for one category. Steps: tidy the caravan, destroy the old buttons, count
    /// the matching items, derive the page count, clamp the stored page, build buttons for that
    /// page only, then store the page and lay the buttons out.
    /// </summary>
    void RefreshItems(itemType it)
    {
        fgm.GetCaravan().CleanUpItems();
        if(items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == null)
                {
                    continue;
                }
                // Every existing button is hidden and destroyed before the array is rebuilt, so
                // buttons from the previous category or page do not stay on screen.
                items[i].gameObject.SetActive(false);
                Destroy(items[i].gameObject);
            }
        }

        // Empty means the category has something. A non-empty message is what DoStart and
        // DoTheRefresh test with Length > 2.
        emptyNotifier.text = string.Empty;

        // Each inventory entry's GetNumberRepresenting is its displayed amount, and entries with 0
        // or less are skipped.
        battleEquipable[] inventory = fgm.GetInventory(true);
        int page = 0;
        switch (it)
        {
            case itemType.weapon:
                page = toolPage;
                break;
            case itemType.accessory:
                page = accPage;
                break;
            case itemType.consumable:
                page = consPage;
                break;
            case itemType.key:
                page = keyPage;
                break;
            default:
                break;
        }
        int pages = 0;
        // weapons
        if (it == itemType.weapon)
        {
            int numItems = 0;
            // currently held
            if (showHeldItems)
            {
                for (int i = 0; i < fgm.GetParty().Length; i++)
                {
                    if (fgm.GetParty()[i].currentWeapon != null)
                    {
                        numItems++;
                    }
                }
            }
            // inventory items
            for (int i = 0; i < inventory.Length; i++)
            {
                int amt = inventory[i].GetNumberRepresenting();
                if (amt <= 0)
                {
                    continue;
                }
                if (inventory[i] is battleWeapon)
                {
                    numItems++;
                }
            }

            // Pages use integer division, which rounds toward zero. 40 items give 1 + 39/18 = 3
            // pages, 18 give 1 page, and 0 give 1 + (-1)/18 = 1 page. So the page display never
            // reads 0 pages.
            pages = 1 + (numItems - 1) / ITEMS_PER_PAGE;
            page = Mathf.Clamp(page, 0, pages - 1);
            // Subtracts the items on earlier pages. Example: page 2 of 40 items leaves 40 − 36 = 4
            // buttons to fill.
            numItems -= ITEMS_PER_PAGE * page;
            if (numItems == 0)
            {
                emptyNotifier.text = "No weapons available.";
            }
            // A fresh array is made on every refresh, so the null check below always creates new
            // buttons. The old buttons were destroyed above, not reused.
            items = new partyMenuItem[numItems];
            int itemIndex = 0;

            // rIndex counts worn items first and then inventory items, so rIndex / 18 is each
            // item's page. Example: rIndex 19 falls on page 1.
            int rIndex = -1;
            if (showHeldItems)
            {
                for (int i = 0; i < fgm.GetParty().Length; i++)
                {
                    if (fgm.GetParty()[i].currentWeapon != null)
                    {
                        rIndex++;
                        if (rIndex / ITEMS_PER_PAGE != page)
                        {
                            continue;
                        }
                        if (items[itemIndex] == null || items[itemIndex].gameObject == null)
                        {
                            items[itemIndex] = Instantiate(initialItemButton.gameObject).GetComponent<partyMenuItem>();
                        }
                        else
                        {
                            items[itemIndex].gameObject.SetActive(true);
                        }
                        items[itemIndex].transform.parent = allItemStuff.transform;

                        // This vertical placement is temporary. RepositionItems at the end of the
                        // method sets the final grid position.
                        items[itemIndex].transform.localPosition = initialItemPosition + new Vector3(0, -24 * itemIndex, 0);
                        // A worn item records its wearer with inventory index -1. EquipFromList
                        // uses the wearer to take it off that member instead of removing it from
                        // the caravan.
                        items[itemIndex].SetItem(fgm.GetParty()[i].currentWeapon, fgm.GetParty()[i], -1, 1);
                        // Starting from a clear colour lets Update's colour lerp fade the
                        // highlight in.
                        items[itemIndex].fore.color = Color.clear;
                        itemIndex++;
                    }
                }
            }

            for (int i = 0; i < inventory.Length; i++)
            {
                int amt = inventory[i].GetNumberRepresenting();
                if (amt <= 0)
                {
                    continue;
                }
                if (inventory[i] is battleWeapon)
                {
                    rIndex++;
                    if (rIndex / ITEMS_PER_PAGE != page)
                    {
                        continue;
                    }
                    if (items[itemIndex] == null || items[itemIndex].gameObject == null)
                    {
                        items[itemIndex] = Instantiate(initialItemButton.gameObject).GetComponent<partyMenuItem>();
                    }
                    else
                    {
                        items[itemIndex].gameObject.SetActive(true);
                    }
                    items[itemIndex].transform.parent = allItemStuff.transform;

                    items[itemIndex].transform.localPosition = initialItemPosition + new Vector3(0, -24 * itemIndex, 0);
                    items[itemIndex].SetItem(inventory[i], null, i, amt);
                    items[itemIndex].fore.color = Color.clear;
                    itemIndex++;
                }
            }
        }
        else if (it == itemType.accessory)
        {
            int numItems = 0;
            // currently held
            if (showHeldItems)
            {
                for (int i = 0; i < fgm.GetParty().Length; i++)
                {
                    if (fgm.GetParty()[i].currentAccessory != null)
                    {
                        numItems++;
                    }
                }
            }
            // inventory items
            for (int i = 0; i < inventory.Length; i++)
            {
                int amt = inventory[i].GetNumberRepresenting();
                if (amt <= 0)
                {
                    continue;
                }
                if (inventory[i] is battleAccessory)
                {
                    numItems++;
                }
            }

            pages = 1 + (numItems - 1) / ITEMS_PER_PAGE;
            page = Mathf.Clamp(page, 0, pages - 1);
            numItems -= ITEMS_PER_PAGE * page;
            if (numItems == 0)
            {
                emptyNotifier.text = "No accessories available.";
            }
            items = new partyMenuItem[numItems];
            int itemIndex = 0;

            int rIndex = -1;
            if (showHeldItems)
            {
                for (int i = 0; i < fgm.GetParty().Length; i++)
                {
                    if (fgm.GetParty()[i].currentAccessory != null)
                    {
                        rIndex++;
                        if (rIndex / ITEMS_PER_PAGE != page)
                        {
                            continue;
                        }
                        if (items[itemIndex] == null || items[itemIndex].gameObject == null)
                        {
                            items[itemIndex] = Instantiate(initialItemButton.gameObject).GetComponent<partyMenuItem>();
                        }
                        else
                        {
                            items[itemIndex].gameObject.SetActive(true);
                        }
                        items[itemIndex].transform.parent = allItemStuff.transform;

                        items[itemIndex].transform.localPosition = initialItemPosition + new Vector3(0, -24 * itemIndex, 0);
                        items[itemIndex].SetItem(fgm.GetParty()[i].currentAccessory, fgm.GetParty()[i], -1, 1);
                        itemIndex++;
                    }
                }
            }
            for (int i = 0; i < inventory.Length; i++)
            {
                int amt = inventory[i].GetNumberRepresenting();
                if (amt <= 0)
                {
                    continue;
                }
                if (inventory[i] is battleAccessory)
                {
                    rIndex++;
                    if (rIndex / ITEMS_PER_PAGE != page)
                    {
                        continue;
                    }
                    if (items[itemIndex] == null || items[itemIndex].gameObject == null)
                    {
                        items[itemIndex] = Instantiate(initialItemButton.gameObject).GetComponent<partyMenuItem>();
                    }
                    else
                    {
                        items[itemIndex].gameObject.SetActive(true);
                    }
                    items[itemIndex].transform.parent = allItemStuff.transform;

                    items[itemIndex].transform.localPosition = initialItemPosition + new Vector3(0, -24 * itemIndex, 0);
                    items[itemIndex].SetItem(inventory[i], null, i, amt);
                    itemIndex++;
                }
            }
        }
        else if (it == itemType.consumable)
        {
            int numItems = 0;
            // currently held
            if (showHeldItems)
            {
                for (int i = 0; i < fgm.GetParty().Length; i++)
                {
                    if (fgm.GetParty()[i].currentConsumable != null)
                    {
                        numItems++;
                    }
                }
            }
            // inventory items
            for (int i = 0; i < inventory.Length; i++)
            {
                // Here the type is checked before the amount. The order is the reverse of the
                // other categories, but the count is the same.
                if (inventory[i] is battleConsumable)
                {
                    int amt = inventory[i].GetNumberRepresenting();
                    if (amt <= 0)
                    {
                        continue;
                    }
                    numItems++;
                }
            }

            // The empty message is decided from the total count, before the page subtraction
            // below.
            if (numItems == 0)
            {
                emptyNotifier.text = "No consumables available.";
            }

            pages = 1 + (numItems - 1) / ITEMS_PER_PAGE;
            page = Mathf.Clamp(page, 0, pages - 1);
            numItems -= ITEMS_PER_PAGE * page;
            items = new partyMenuItem[numItems];
            int itemIndex = 0;
            int rIndex = -1;
            if (showHeldItems)
            {
                for (int i = 0; i < fgm.GetParty().Length; i++)
                {
                    if (fgm.GetParty()[i].currentConsumable != null)
                    {
                        rIndex++;
                        if (rIndex / ITEMS_PER_PAGE != page)
                        {
                            continue;
                        }
                        if (items[itemIndex] == null || items[itemIndex].gameObject == null)
                        {
                            items[itemIndex] = Instantiate(initialItemButton.gameObject).GetComponent<partyMenuItem>();
                        }
                        else
                        {
                            items[itemIndex].gameObject.SetActive(true);
                        }
                        items[itemIndex].transform.parent = allItemStuff.transform;

                        items[itemIndex].transform.localPosition = initialItemPosition + new Vector3(0, -24 * itemIndex, 0);
                        items[itemIndex].SetItem(fgm.GetParty()[i].currentConsumable, fgm.GetParty()[i], -1, 1);
                        itemIndex++;
                    }
                }
            }
            for (int i = 0; i < inventory.Length; i++)
            {
                int amt = inventory[i].GetNumberRepresenting();
                if (amt <= 0)
                {
                    continue;
                }
                if (inventory[i] is battleConsumable)
                {
                    rIndex++;
                    if (rIndex / ITEMS_PER_PAGE != page)
                    {
                        continue;
                    }
                    if (items[itemIndex] == null || items[itemIndex].gameObject == null)
                    {
                        items[itemIndex] = Instantiate(initialItemButton.gameObject).GetComponent<partyMenuItem>();
                    }
                    else
                    {
                        items[itemIndex].gameObject.SetActive(true);
                    }
                    items[itemIndex].transform.parent = allItemStuff.transform;

                    items[itemIndex].transform.localPosition = initialItemPosition + new Vector3(0, -24 * itemIndex, 0);
                    items[itemIndex].SetItem(inventory[i], null, i, amt);
                    itemIndex++;
                }
            }
        }
        else if (it == itemType.key)
        {
            // Key items come from the caravan's keys array, not the inventory. Worn items never
            // apply, and each key is shown with amount 1.
            int numItems = 0;
            for (int i = 0; i < fgm.GetCaravan().keys.Length; i++)
            {
                if (fgm.GetCaravan().keys[i] != null)
                {
                    numItems++;
                }
            }

            pages = 1 + (numItems - 1) / ITEMS_PER_PAGE;
            page = Mathf.Clamp(page, 0, pages - 1);
            numItems -= ITEMS_PER_PAGE * page;

            if (numItems == 0)
            {
                emptyNotifier.text = "No key items.";
            }
            items = new partyMenuItem[numItems];
            int itemIndex = 0;
            int rIndex = -1;
            for (int i = 0; i < fgm.GetCaravan().keys.Length; i++)
            {
                if (fgm.GetCaravan().keys[i] != null)
                {
                    rIndex++;
                    if (rIndex / ITEMS_PER_PAGE != page)
                    {
                        continue;
                    }
                    if (items[itemIndex] == null || items[itemIndex].gameObject == null)
                    {
                        items[itemIndex] = Instantiate(initialItemButton.gameObject).GetComponent<partyMenuItem>();
                    }
                    else
                    {
                        items[itemIndex].gameObject.SetActive(true);
                    }
                    items[itemIndex].transform.parent = allItemStuff.transform;

                    items[itemIndex].transform.localPosition = initialItemPosition + new Vector3(0, -24 * itemIndex, 0);
                    items[itemIndex].SetItem(fgm.GetCaravan().keys[i], null, i, 1);
                    itemIndex++;
                }
            }
        }
        // Shown one-based, for example "2/3" on the second of three pages.
        pageDisplay.text = (page + 1).ToString() + "/" + pages;
        // The clamped page is written back, so a page that went out of range through the page
        // buttons is corrected.
        switch (it)
        {
            case itemType.weapon:
                toolPage = page;
                break;
            case itemType.accessory:
                accPage = page;
                break;
            case itemType.consumable:
                consPage = page;
                break;
            case itemType.key:
                keyPage = page;
                break;
            default:
                break;
        }
        // Page up is hidden on the first page and page down on the last. Both buttons have their
        // click state reset so a click on the old page does not carry over.
        pageUp.gameObject.SetActive(page > 0);
        pageUp.ResetState();
        pageDown.gameObject.SetActive(page < pages - 1);
        pageDown.ResetState();
        AlphabetizeItems();
        // Final layout, which replaces the positions set while building.
        RepositionItems();
    }

    /// <summary>
    /// Places the buttons in rows starting at initialItemPosition. With 5 per row, buttons 0 to 4
    /// step right by spaceBetweenItemButtons.x. After the fifth, x returns to 0 and y moves by
    /// spaceBetweenItemButtons.y.
    /// </summary>
    void RepositionItems()
    {
        Vector2 pos = Vector2.zero;
        int numChosenPosition = 0;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == null)
            {
                Debug.Log("Missing item button: #" + i.ToString());
                continue;
            }
            // Null slots are skipped before this line and do not advance the position, so no gaps
            // are left in the grid.
            items[i].transform.localPosition = initialItemPosition + (Vector3)pos;
            numChosenPosition++;
            pos += new Vector2(spaceBetweenItemButtons.x, 0);
            if (numChosenPosition >= numItemButtonsPerRow)
            {
                pos = new Vector2(0, pos.y + spaceBetweenItemButtons.y);
                numChosenPosition = 0;
            }
        }
    }

    void AlphabetizeItems()
    {
    }

}
