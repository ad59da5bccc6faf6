/*
 * Runs the totem power screen. A camera slides in while the static active flag is set and out
 * otherwise, and on the frame the flag turns on, Refresh rebuilds the equipped slots from the
 * save. Hovering an equipped slot or a power button shows that power's name, cost and description
 * from its Resources prefab. Double-clicking a button unlocks it if it is locked and affordable,
 * or else tries to equip it, and double-clicking an equipped slot empties it. Equipped names live
 * in equippedPowers and are written to the save after each change, while the number of usable
 * slots comes from how many totem keys the save holds.
 */
using UnityEngine;

public interface HasTotemPower{
	float GetTotemPowerImportance();
}

//These power functions can small portions of the AbbolController over time or gain access to enemies or other stuff to change fights
//also makes a totemPowerMenu GameObject to appear when you want to see your totem powers

public class TotemMenu : MonoBehaviour, NotifyOnSceneLoad {
	public Camera cam;
	public static bool active=false;
	public TotemPowerButtons buttons;

	private void Start(){
		inst = this;
		// Registering makes loadingScreen call OnSceneLoad, so the slots are rebuilt after each
		// scene load.
		loadingScreen.AddRecipient (this);
	}

	public void OnSceneLoad(){
		Refresh ();
	}

	public static TotemMenu inst=null;

	public readOut totemName;
	public readOut[] totemDescs;
	public ParticleSystem particles, selectParticles;
	public TotemPowerButtonMenu[] equipped;
	public SpriteRenderer[] equipBlocked;
	public ParticleSystem[] equipShines;
	private int numCanEquip=0;
	public TextMesh equipNum;
	string[] equippedPowers;
	private Vector3 camHome, camHide;
	private bool prevActive;
	private string prevName = string.Empty;

	private void Awake(){
		cam.enabled = true;
		selectFlash=Resources.Load<GameObject>("Totem Powers/SelectFlash");
		camHome=cam.transform.localPosition;
		camHide=camHome+new Vector3(0,400,0);
		cam.transform.localPosition=camHide;
		// Three slots, matching the three totem keys counted by NumTotemsAvailable.
		equippedPowers=new string[3];
	}

	private void SetLabels(string name){
		string desc=string.Empty;
		if(name==string.Empty){
			totemName.SetText(string.Empty);
			for(int i=0; i<totemDescs.Length; ++i){
				totemDescs[i].SetText(string.Empty);
			}
			prevName=string.Empty;
		}
		else{
			// Reloading is skipped while the same name stays hovered; TryUnlock clears prevName to
			// force a reload.
			if(prevName==name){
				prevName=name;
				return;
			}
			GameObject g = Resources.Load<GameObject>("Totem Powers/"+name.ToLower());
			if(g==null){
				return;
			}
			totemName.SetText (name);
			TotemPower tp = g.GetComponent<TotemPower>();
            // The cost panel shows only for locked powers; redCost, goldCost and blueCost fill its
            // three labels.
            if(fgm.CurrentSave().HasFact("totemUnlocked_"+name.ToLower())){
                costHolder.gameObject.SetActive(false);
            }
            else{
                costHolder.gameObject.SetActive(true);
                costHolder.transform.Find("RedCost").GetComponent<TextMesh>().text=tp.redCost.ToString();
                costHolder.transform.Find("GoldCost").GetComponent<TextMesh>().text=tp.goldCost.ToString();
                costHolder.transform.Find("BlueCost").GetComponent<TextMesh>().text=tp.blueCost.ToString();
            }
			if(g==null){
				for(int i=0; i<totemDescs.Length; ++i){
					totemDescs[i].SetInstantText(string.Empty);
				}
				prevName=name;
				return;
			}
			if(tp==null)
				return;
			desc=tp.description;
			if(desc==null)
				return;
			// Each description line goes to one readOut in order; readOuts beyond the line count
			// are blanked at once, and extra lines are dropped.
			string[] lines = desc.Split(new char[]{'\n'});
			for(int i=0; i<totemDescs.Length; ++i){
				if(lines.Length>i){
					totemDescs[i].SetText(lines[i]);
				}
				else{
					totemDescs[i].SetInstantText(string.Empty);
				}
			}
			prevName=name;
		}
	}

	private void Refresh(){
		int numAvailable = NumTotemsAvailable ();
		int numEquipped = 0;
        for(int i=0; i<equippedPowers.Length; ++i){
            equipShines[i].gameObject.SetActive(true);
            string eqd = gameSave.GetString ("totemPowerEquipped_" + i.ToString ());
			// Slots at or past the available count show their blocked sprite and no power; for
			// example, with two keys held, slot 2 is blocked.
			if (i >= numAvailable) {
				eqd=string.Empty;
				equipped[i].gameObject.SetActive(false);
				equipBlocked[i].gameObject.SetActive(true);
                equipShines[i].Stop ();
			} else {
                
				equipBlocked[i].gameObject.SetActive(false);
				if (eqd == string.Empty) {
                    equipShines[i].Stop (true, ParticleSystemStopBehavior.StopEmitting);
					equipped [i].gameObject.SetActive (false);
				} else {
					numEquipped++;
					equipped [i].gameObject.SetActive (true);
					// Each shown slot object is renamed to its power name, which SetLabels reads
					// when the slot is hovered; a flash plays only when that name changes.
					if (eqd != equipped [i].gameObject.name) {
						Flash (equipped [i].gameObject);
					}
					equipped [i].gameObject.name = eqd;
					equipped [i].Refresh ();
                    // The slot's shine particles move under the shelf button of the same name to
                    // mark it as equipped.
                    Transform t = buttons.transform.Find(eqd);
                    if(t!=null){
                        equipShines[i].transform.parent = t;
                        equipShines[i].transform.localPosition = new Vector3(-22,0,20);
                        equipShines[i].Play();
                    }
				}
                equippedPowers[i]=eqd;
			}
		}
		// Shows equipped over available, for example 1/2 with one power equipped and two keys
		// held.
		equipNum.text = numEquipped.ToString () + "/" + numAvailable.ToString ();
        if(AbbolAbilities.inst!=null){
            AbbolAbilities.inst.Refresh();
        }
	}

	public static int NumTotemsEquipped(){
		int count = 0;
		if (inst == null || inst.equippedPowers == null)
			return 0;
		for (int i = 0; i < inst.equippedPowers.Length; ++i) {
			if(inst.equippedPowers[i]==null)
				continue;
			// Counts names longer than one character, capped at the available slot count.
			if(inst.equippedPowers[i].Length>1){
				count++;
			}
		}
		count = Mathf.Clamp (count, 0, NumTotemsAvailable ());
		return count;
	}
	public static int NumTotemsAvailable(){ //from gameSave
        if(fgm.CurrentSave()==null)
            return 0;
		int n = 0;
        if(fgm.CurrentSave().HasFact("haskey~Totem of Mind")){
            n+=1;
        }
        if(fgm.CurrentSave().HasFact("haskey~Totem of Spirit")){
            n+=1;
        }
        if(fgm.CurrentSave().HasFact("haskey~Totem of Blood")){
            n+=1;
        }
		return n;
	}
	private static GameObject selectFlash;
	public GameObject costHolder;
	/// <summary>
	/// By default places a SelectFlash copy at local offset (-22, 0, -30) under g; with parent
	/// false it is detached afterwards, keeping that world position but no longer following g.
	/// </summary>
	public static GameObject Flash(GameObject g, bool parent=true){
		return Flash (g, parent, new Vector3 (-22, 0, -25));
	}
	public static GameObject Flash(GameObject g, bool parent, Vector3 displace){
		GameObject o = Instantiate (selectFlash);
		o.transform.parent = g.transform;
		o.transform.localPosition = displace + new Vector3 (0, 0, -5);
		if (!parent) {
			o.transform.parent = null;
		}
		return o;
	}
	void Update () {
		if (active) {

			// Holding Win and pressing R adds one to each of the caravan's blood, light and
			// shadow.
			if(Input.GetButton("Win") && Input.GetKeyDown(KeyCode.R)){ //test red
                fgm.GetCaravan().blood++;
                fgm.GetCaravan().light++;
                fgm.GetCaravan().shadow++;
			}
			if(!prevActive){
				Refresh ();
			}
			cam.transform.localPosition=Vector3.Lerp(cam.transform.localPosition, camHome, Time.deltaTime*12);

			//labels
			menuButton mouseOver=null;
            int whichMO=-1;
			for(int i=0; i<equipped.Length; ++i){
				if(!equipped[i].gameObject.activeSelf)
					continue;
				if(equipped[i].GetComponent<menuButton>().MouseOver()){
					mouseOver=equipped[i].GetComponent<menuButton>();
                    whichMO=i;
                    break;
				}
			}
			// A hover on an equipped slot or a shelf button is dropped unless menuButton reports
			// it as the current mouse-over; equipped slots take precedence over shelf buttons.
			if(mouseOver!=null){
				if(menuButton.CurrentMouseOver()!=mouseOver)
					mouseOver=null;
			}
			if(buttons.mouseOver!=null){
				if(menuButton.CurrentMouseOver()!=buttons.mouseOver)
					buttons.mouseOver=null;
			}

			if(mouseOver!=null){
				SetLabels(mouseOver.gameObject.name);
				if(mouseOver.DoubleClickOn()){
					mouseOver.ResetClicks();
					TryDeEquip(whichMO);
				}
			}
			else if(buttons.mouseOver!=null){
				SetLabels(buttons.mouseOver.gameObject.name);
				if(buttons.mouseOver.DoubleClickOn()){
					// TryUnlock returns false for powers that are already unlocked or
					// unaffordable, so the double-click falls through to equipping, which plays a
					// deny sound for locked ones.
					bool worked=TryUnlock(buttons.mouseOver);
					if(!worked){
						TryEquip(buttons.mouseOver);
					}
				}
			}
			else{
				SetLabels(string.Empty);
			}
		}
		else{
			cam.transform.localPosition=Vector3.Lerp(cam.transform.localPosition, camHide, Time.deltaTime*12);
		}

		prevActive=active;
	}

	private bool TryUnlock(menuButton mb){
		string totemName = mb.gameObject.name;
        if(fgm.CurrentSave().HasFact("totemUnlocked_"+totemName.ToLower())){
            return false;
        }

		if(TotemPowerButtons.CanAfford(mb.gameObject.name.ToLower())){
			GameObject g = Resources.Load<GameObject>("Totem Powers/"+mb.gameObject.name.ToLower());
			TotemPower tp = g.GetComponent<TotemPower>();
			// Costs map red to blood, gold to light and blue to shadow.
			fgm.GetCaravan().blood-=tp.redCost;
			fgm.GetCaravan().light-=tp.goldCost;
			fgm.GetCaravan().shadow-=tp.blueCost;
			fgm.CurrentSave().AddFact("totemUnlocked_"+totemName.ToLower());
            soundPlayer.PlayFromResources("sounds/totemUnlock");
			buttons.Refresh();
			particles.transform.position=mb.transform.position+new Vector3(-26, 0, 50);
			particles.Play();
			Flash(mb.gameObject);
            Invoke("Shake", 0.06f);
            prevName=string.Empty;
            SetLabels(totemName);
            return true;
		}
        return false;
	}
	private void TryDeEquip(int index){
		Flash (equipped [index].gameObject,false);
		equippedPowers [index] = string.Empty;
		SaveEquipped ();
        soundPlayer.PlayFromResources("sounds/equipWeapon");
        ShakeLess();
		Refresh ();
	}
	private void TryEquip(menuButton mb){
        if(!fgm.CurrentSave().HasFact("totemUnlocked_"+mb.gameObject.name.ToLower())){
            soundPlayer.PlayFromResources("sounds/deny");
            return;
        }
		string pow = mb.gameObject.name;
		// Only the usable slots are checked for a duplicate; a power already there is refused.
		for (int i = 0; i < NumTotemsAvailable (); ++i) {
			if (equippedPowers [i].Equals (pow)) {
                soundPlayer.PlayFromResources("sounds/deny");
				return;
			}
		}
		// A new power enters slot 0 and pushes the others down one.
		ShiftEquippedUp ();
		equippedPowers [0] = pow;
		SaveEquipped ();
		Flash (mb.gameObject);
        soundPlayer.PlayFromResources("sounds/equipWeapon");
        selectParticles.transform.position=mb.transform.position+new Vector3(-26, 0, 50);
        selectParticles.Play();
		
        Invoke("ShakeLess", 0.06f);
		Refresh ();
	}

	private void ShiftEquippedUp(){
		// Walks from the end, copying each slot into the next and blanking it; with three usable
		// slots, [A, B, C] becomes [empty, A, B], so the last power drops off.
		for (int i = equippedPowers.Length; i > 0; --i) {
			if(i>NumTotemsAvailable()){
				equippedPowers[i-1]=string.Empty;
				continue;
			}
			if(i<equippedPowers.Length){
				equippedPowers[i]=equippedPowers[i-1];
			}
			equippedPowers[i-1]=string.Empty;
		}
	}
	/// <summary>
	/// Each slot is stored under totemPowerEquipped_ plus its index, the same keys Refresh reads
	/// back.
	/// </summary>
	private void SaveEquipped(){
		for (int i = 0; i < equippedPowers.Length; ++i) {
			gameSave.SetString("totemPowerEquipped_"+i.ToString (), equippedPowers [i]);
		}
	}

    /// <summary>
    /// Shake is the stronger camera rumble, used for unlocking; ShakeLess is the weaker one, used
    /// for equipping and removing.
    /// </summary>
    public void Shake(){
        cam.GetComponent<CamCanRumble>().doRumble(5, 0.4f);
    }
    public void ShakeLess(){
        cam.GetComponent<CamCanRumble>().doRumble(2.5f, 0.4f);
    }
}
