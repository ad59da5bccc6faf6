/*
 * Builds and animates a layered sprite figure for a man. GenerateParts, run from Awake, creates a
 * drawBody child holding shadow, legs, body, weapon, skin, hair, head and helmet objects, and
 * Generate fills their sprites and tints from current. SetMan swaps the man, redraws and passes
 * the same man to every manDrawer below. While playing, DoUpdate picks torso sprites from
 * currentState, steps a running frame on a timer and calls SetDisplacement to move head, hair,
 * weapon and body and choose legs. An outline copy follows its parent manDrawer's man from Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class manDrawer : MonoBehaviour
{
	/// <summary>
	/// The man being drawn; Generate hides the shadow and stops while it is null, and SetMan
	/// ignores a second call with the same reference.
	/// </summary>
	public man current;
	public Color currentColor;
	private Transform drawBody;
	/// <summary>
	/// 0 and 1 are standing poses, 2 and 3 running ones; SetDeadFade turns 2 into 0 and 3 into 1.
	/// </summary>
	public int currentState;
	/// <summary>
	/// Running frame 0 to 3; frames 0 and 2 hold head, hair, weapon and body one unit higher than
	/// frames 1 and 3.
	/// </summary>
	public int currentFrame;

	public Vector3 displace;
	public int team;
	public bool isOutline;
	public bool drawShadow;
	public Color outlineColor;

	public bool drawWeapon;

	/// <summary>
	/// Seconds left before the next running frame, counted down by unit.dt() times animScale.
	/// </summary>
	float timer;
	/// <summary>
	/// State from the previous DoUpdate, used to refresh the torso on the first frame of a run.
	/// </summary>
	int prevState;

	public bool previewDebug;

	public bool drawOutline;

	public bool stopDisplacing;
	public bool dead;
	public bool hideSkin;

	GameObject skull;

	public bool charCard;
	public Color charCardCol1;
	public Color charCardCol2;

	Material m;
	/// <summary>
	/// Scale to restore after Destruct zeroes the object's scale.
	/// </summary>
	Vector3 originalTransform;

	public Vector3 originalPos;
	public GameObject body;
	public GameObject skin;
	public GameObject hair;
	public GameObject head;
	public GameObject shadow;
	public GameObject wep;
	public GameObject helmet;
	public SpriteRenderer legs;
	/// <summary>
	/// Set at the end of GenerateParts so later calls return at once and the parts are built only
	/// once.
	/// </summary>
	public bool generated;
	/// <summary>
	/// Read by SetDisplacement: the body mirrors when they differ, hair when facingLeft is set, the
	/// weapon when facingUp is set, and facingUp picks the leg sprite set.
	/// </summary>
	bool facingUp;
	bool facingLeft;
	float drawBodyHeight;

	public SpriteRenderer skinSprite;
	public SpriteRenderer bodySprite;
	/// <summary>
	/// Torso sprites cached for current's job and team; SetMan clears them so the next
	/// FetchArmorSprite reloads for the new man.
	/// </summary>
	Sprite[] torsos;
	Sprite[] skins;
	/// <summary>
	/// Loaded on first FetchLegs call; indices 0 and 1 are standing legs, 2 to 5 and 6 to 9 the two
	/// running sets.
	/// </summary>
	Sprite[] legSprites;

	/// <summary>
	/// Copied from current in Generate; Generate draws a mob only for two or more characters, while
	/// DoUpdate mirrors the figure for any non-empty name.
	/// </summary>
	public string mobName = "";

	float animScale = 1;

	/// <summary>
	/// Time each running frame stays up at animScale 1, so the four frames loop in about 0.8 s.
	/// </summary>
	float runFrameTime = 0.2f;

	#region drawMan
	public Transform DrawBody()
	{
		return drawBody;
	}

	/// <summary>
	/// Hides the figure by zeroing its scale; the scale is saved only when it is not already zero,
	/// so a second Destruct keeps the first saved value.
	/// </summary>
	public void Destruct()
	{
		if (transform.localScale != Vector3.zero) { originalTransform = transform.localScale; }
		transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Builds the parts, then puts back the scale GenerateParts may have replaced with a parent's
	/// scale, and records the position DoUpdate resets to each frame.
	/// </summary>
	void Awake()
	{
		originalTransform = transform.localScale;

		GenerateParts();

		transform.localScale = originalTransform;
		originalPos = transform.localPosition;

		currentColor = Color.cyan;

		if (isOutline)
		{
			m = Resources.Load<Material>("guiTextMat");
		}
	}

	void Start()
	{
	}

	/// <summary>
	/// Clears the sprites of body, skin, legs, hair, head and weapon and sets the helmet renderer's
	/// color to clear.
	/// </summary>
	public void SetNull()
	{
		body.GetComponent<SpriteRenderer> ().sprite = null;
		skin.GetComponent<SpriteRenderer> ().sprite = null;
		legs.sprite = null;
		hair.GetComponent<SpriteRenderer> ().sprite = null;
		head.GetComponent<SpriteRenderer> ().sprite = null;
		helmet.GetComponent<SpriteRenderer> ().color = Color.clear;
		wep.GetComponent<SpriteRenderer> ().sprite = null;
	}

	/// <summary>
	/// Creates or reuses each part, parents it under drawBody, sets its offset and its small z
	/// offset for draw order, and gives it this object's layer; the object is held at unit scale
	/// while this runs and then set to subTransform.
	/// </summary>
	public void GenerateParts()
	{
		if (generated) { return; }

		Vector3 subTransform = transform.localScale;

		if (isOutline && transform.parent != null)
		{
			//if parent and outline, set the subtransform to that
			subTransform = transform.parent.localScale;
		}

		// Assigning a parent keeps a child's world scale, so the parent is set to unit scale
		// first; otherwise new parts would get a local scale of one over the current scale, or an
		// invalid one after Destruct left it at zero.
		transform.localScale = Vector3.one;

		if (drawBody == null)
		{
			drawBody = new GameObject("drawBody").transform;
		}

		drawBody.parent = transform;
		drawBody.transform.localPosition = tools.RoundVector(new Vector2(0, drawBodyHeight), 0);

		// The early return makes generated false here, so the shadow, hair, head and helmet
		// objects are always created new.
		if (!generated)
		{
			shadow = spriteRef.GetSpriteObject("shadow2");
		}
		// The shadow is black at 40 percent opacity, placed one unit below and two units back in z
		// from displace, and stays inactive until Generate has a man.
		shadow.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0.4f);
		shadow.transform.parent = transform;
		shadow.transform.localPosition = displace + new Vector3(0f, -1f, 2f);

		shadow.layer = gameObject.layer;

		if (drawShadow)
		{
			shadow.GetComponent<SpriteRenderer>().sprite = spriteRef.GetShadowSprite();
		}
		else
		{
			shadow.GetComponent<SpriteRenderer>().sprite = null;
		}
		shadow.SetActive(false);


		//Legs
		if (legs == null)
		{
			legs = new GameObject("legs").AddComponent<SpriteRenderer>();
		}
		legs.color = new Color(0.1f, 0.1f, 0.1f, 1f);
		legs.transform.parent = drawBody;
		legs.transform.localPosition = new Vector3(0, 0, 0.0005f);
		legs.gameObject.name = "legs";


		//body
		if (body == null)
		{
			body = new GameObject("body");
		}
		body.AddComponent<SpriteRenderer>();
		body.transform.parent = drawBody;
		body.transform.localPosition = new Vector3(0, 0, 0);
		body.gameObject.name = "body";

		//weapon
		if (wep == null)
		{
			wep = new GameObject("wep");
		}
		wep.AddComponent<SpriteRenderer>();
		wep.transform.parent = drawBody;
		wep.transform.localPosition = new Vector3(0, 0, 0);
		wep.gameObject.name = "wep";

		//skin
		if (skin == null)
		{
			skin = new GameObject("skin");
		}
		// The existing skin renderer is reused when present and kept in skinSprite, which Generate
		// tints and fills.
		skinSprite = skin.GetComponent<SpriteRenderer>();
		if (skinSprite == null)
		{
			skinSprite = skin.AddComponent<SpriteRenderer>();
		}
		skin.transform.parent = drawBody;
		skin.transform.localPosition = new Vector3(0, 0, 0.001f);
		skin.gameObject.name = "skin";


		//hair
		if (!generated)
		{
			hair = spriteRef.GetSpriteObject("hair2");
		}

		if (!generated)
		{
			head = spriteRef.GetSpriteObject("head2");
		}

		//helmet
		if (!generated)
		{
			helmet = new GameObject("helmet");
		}

		head.transform.parent = drawBody;
		head.transform.localPosition = new Vector3(0, -1, -0.001f);
		head.gameObject.name = "head2";

		// The helmet is a child of the head, four units above it, so it moves when SetDisplacement
		// moves the head.
		helmet.transform.parent = head.transform;
		helmet.transform.localPosition = new Vector3(0, 4, -0.001f);
		helmet.gameObject.name = "helmet";


		hair.transform.parent = drawBody;
		hair.transform.localPosition = new Vector3(0, -1f, 0.002f);
		hair.gameObject.name = "hair";

		// Layers decide which cameras draw an object, so every part takes this object's layer.
		hair.gameObject.layer = gameObject.layer;

		head.gameObject.layer = gameObject.layer;

		helmet.gameObject.layer = gameObject.layer;

		skin.gameObject.layer = gameObject.layer;

		body.gameObject.layer = gameObject.layer;

		legs.gameObject.layer = gameObject.layer;

		shadow.gameObject.layer = gameObject.layer;

		drawBody.gameObject.layer = gameObject.layer;

		transform.localScale = subTransform;

		generated = true;

		// Outlines go on hair, head, helmet, body and legs here; Generate adds the weapon's. An
		// outline color with zero alpha leaves each outline's own color.
		if (drawOutline)
		{
			hair.AddComponent<DrawOutline>();
			head.AddComponent<DrawOutline>();
			helmet.AddComponent<DrawOutline>();

			body.AddComponent<DrawOutline>();
			legs.gameObject.AddComponent<DrawOutline>();

			if (outlineColor.a > 0f)
			{
				DrawOutline[] o = GetComponentsInChildren<DrawOutline>();
				foreach (DrawOutline d in o)
				{
					d.color = outlineColor;
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Fills the parts from current: shows the shadow only with a man, picks the weapon, then draws
	/// either one mob torso or the full layered human, working at unit scale and setting
	/// subTransform again at the end of the human branch.
	/// </summary>
	public void Generate()
	{
		Vector3 subTransform = transform.localScale;

		if (isOutline && transform.parent != null)
		{
			//if parent and outline, set the subtransform to that
			subTransform = transform.parent.localScale;
		}

		transform.localScale = Vector3.one;

		// The body tint goes back to white first, so a grey left by SetDeadFade is cleared even
		// when no man is set.
		if (body != null)
		{
			if (body.GetComponent<SpriteRenderer>() != null)
			{
				body.GetComponent<SpriteRenderer>().color = Color.white;
			}
		}

		if (!gameObject.activeSelf)
		{
			return;
		}

		if (shadow != null)
		{
			shadow.SetActive(false);
		}

		if (current == null)
		{
			return;
		}

		if (shadow != null)
		{
			shadow.SetActive(true);
		}

		bool isAMob = false;

		mobName = current.mobName;

		if (mobName.Length > 1)
		{
			isAMob = true;
		}

		//parent health bar
		if (GetComponentInChildren<healthBar>() != null)
		{
			// Only the first healthBar found below is moved under drawBody, so it follows drawBody
			// from then on.
			GetComponentInChildren<healthBar>().transform.parent = drawBody;
		}


		//weapon
		if (wep == null)
		{
			wep = spriteRef.GetSpriteObject("wep");
		}

		// Only a human with drawWeapon set shows its job's weapon; mobs and other figures get no
		// weapon sprite.
		if (isAMob == false && drawWeapon)
		{
			wep.GetComponent<SpriteRenderer>().sprite = spriteRef.JobWeapon(current.jobType);
		}
		else
		{
			wep.GetComponent<SpriteRenderer>().sprite = null;
		}


		if (drawOutline)
		{
			if (wep.GetComponent<DrawOutline>() == null)
			{
				wep.AddComponent<DrawOutline>();
			}
		}


		wep.gameObject.layer = gameObject.layer;


		if (isAMob)
		{
			bodySprite = body.GetComponent<SpriteRenderer>();


			// Mob art is the first sprite in the mobs folder under Resources named by mobName; a
			// name with no sprites there throws on the index.
			Sprite[] mobTorso = Resources.LoadAll<Sprite> ("mobs/" + mobName);
			Debug.Log(mobTorso[0]);
			body.GetComponent<SpriteRenderer>().sprite = mobTorso[0];

			// Zero scale hides the skin for mobs; the human branch sets it back to one.
			skin.transform.localScale = Vector3.zero;

			hair.GetComponent<SpriteRenderer>().sprite = null;
			wep.GetComponent<SpriteRenderer>().sprite = null;
			head.GetComponent<SpriteRenderer>().sprite = null;
			return;
		}
		else
		{
			skin.transform.localScale = Vector3.one;
			skin.transform.localScale = Vector3.one;


			bodySprite = body.GetComponent<SpriteRenderer>();
			bodySprite.sprite = FetchArmorSprite(0);
			skinSprite.color = current.skinColor;
			// For jobs whose skin is not shown, the skin is hidden by zero scale rather than by
			// clearing its sprite.
			if (spriteRef.GetSkinShowing((int)(current.jobType)) == true)
			{
				skinSprite.color = current.skinColor;
				skinSprite.sprite = spriteRef.GetNude(0);
			}
			else
			{
				skin.transform.localScale = Vector3.zero;
			}
			skin.name = "skin";

			//legs
			legs.sprite = spriteRef.GetLegs(-1, false, (int)(current.jobType));

			//hair
			hair.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHairStyle(current.hairType);
			hair.GetComponent<SpriteRenderer>().color = current.hairColor;
			hair.name = "hair3";

			//head
			head.GetComponent<SpriteRenderer>().sprite = spriteRef.GetHeadSprite();

			// Any helmetType above -1 clears the head sprite.
			if (current.helmetType > -1)
			{
				head.GetComponent<SpriteRenderer>().sprite = null;
			}

			head.GetComponent<SpriteRenderer>().color = current.skinColor;
		}
		transform.localScale = subTransform;
	}

	/// <summary>
	/// Places hair, head, weapon and body for the current pose and frame and sets the legs and
	/// flips. Head and hair heights are -1 plus current.extraHeight; with extraHeight 2, standing
	/// puts them at y 1, running frames 0 and 2 at y 1 and frames 1 and 3 at y 0, while body and
	/// weapon drop from 0 to -1 on frames 1 and 3.
	/// </summary>
	public void SetDisplacement()
	{
		int dispShift = -1;

		int upDisp = -1 + current.extraHeight;
		int rightDisp = -1 + current.extraHeight;
		int leftDisp = -2 + current.extraHeight;

		// States 1 and 3 flip the sign of the hair, head and weapon z offsets used by states 0 and
		// 2, swapping which of them is drawn over the body; other states move nothing here.
		switch (currentState)
		{

		case 0:
			hair.transform.localPosition = new Vector3(0, upDisp, 0.002f);
			head.transform.localPosition = new Vector3(0, upDisp, -0.001f);
			wep.transform.localPosition = new Vector3(0, dispShift + 1, -0.003f);
			break;
		case 1:
			hair.transform.localPosition = new Vector3(0, upDisp, -0.002f);
			head.transform.localPosition = new Vector3(0, upDisp, 0.001f);
			wep.transform.localPosition = new Vector3(0, dispShift + 1, 0.003f);
			break;
		case 2:
			if (currentFrame == 0 || currentFrame == 2)
			{
				hair.transform.localPosition = new Vector3(0, rightDisp, 0.002f);
				head.transform.localPosition = new Vector3(0, rightDisp, -0.001f);
				wep.transform.localPosition = new Vector3(0, dispShift + 1, -0.003f);
			}
			else
			{
				hair.transform.localPosition = new Vector3(0, leftDisp, 0.002f);
				head.transform.localPosition = new Vector3(0, leftDisp, -0.001f);
				wep.transform.localPosition = new Vector3(0, dispShift, -0.003f);
			}

			break;
		case 3:
			if (currentFrame == 0 || currentFrame == 2)
			{
				hair.transform.localPosition = new Vector3(0, rightDisp, -0.002f);
				head.transform.localPosition = new Vector3(0, rightDisp, 0.001f);
				wep.transform.localPosition = new Vector3(0, dispShift + 1, 0.003f);
			}
			else
			{
				hair.transform.localPosition = new Vector3(0, leftDisp, -0.002f);
				head.transform.localPosition = new Vector3(0, leftDisp, 0.001f);
				wep.transform.localPosition = new Vector3(0, dispShift, 0.003f);
			}
			break;
		}

		if (currentState == 2 || currentState == 3)
		{
			//RUNNING
			if (currentFrame == 0 || currentFrame == 2)
			{
				body.transform.localPosition = new Vector3(0, dispShift + 1, 0);
			}
			else
			{
				body.transform.localPosition = new Vector3(0, dispShift, 0);
			}
			legs.sprite = FetchLegs(currentFrame, facingUp);
		}
		else
		{
			//NOT RUNNING
			body.transform.localPosition = new Vector3(0, dispShift + 1, 0);
			legs.sprite = FetchLegs(-1, facingUp);
		}


		// The body mirrors when exactly one of facingLeft and facingUp is set, so it is unflipped
		// when both are.
		if (facingLeft != facingUp)
		{
			body.transform.localScale = new Vector3(-1, body.transform.localScale.y, body.transform.localScale.z);
		}
		else
		{
			body.transform.localScale = new Vector3(1, body.transform.localScale.y, body.transform.localScale.z);
		}


		if (facingLeft == true)
		{
			hair.transform.localScale = new Vector3(-1, hair.transform.localScale.y, hair.transform.localScale.z);
		}
		else
		{
			hair.transform.localScale = new Vector3(1, hair.transform.localScale.y, hair.transform.localScale.z);
		}

		if (drawWeapon)
		{
			if (facingUp == true)
			{
				wep.transform.localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				wep.transform.localScale = new Vector3(1, 1, 1);
			}
		}
	}

	/// <summary>
	/// Index -1 means standing and returns sprite 1 when facing up or 0 otherwise; a running frame
	/// 0 to 3 maps to 6 to 9 facing up or 2 to 5 otherwise, so frame 3 facing down gives sprite 5.
	/// </summary>
	Sprite FetchLegs(int index, bool facingUp)
	{
		if (legSprites == null)
		{
			legSprites = Resources.LoadAll<Sprite>("bodySets/legs");
		}

		if (index == -1)
		{
			//not running
			if (facingUp)
			{
				return legSprites[1];
			}
			else
			{
				return legSprites[0];
			}
		}

		//running
		if (facingUp)
		{
			return legSprites[6 + index];
		}
		else
		{
			return legSprites[2 + index];
		}
	}

	/// <summary>
	/// Returns null without a man, current's customFront when set, otherwise spriteRef.GetTorsoFrom
	/// over the torsos filled for current's job and team on first use.
	/// </summary>
	Sprite FetchArmorSprite(int index)
	{
		if (current == null)
			return null;
		
		if (current.customFront != null)
		{
			return current.customFront;
		}

		if (torsos == null)
		{
			torsos = spriteRef.GetTorsos(current.jobType, team);
		}

		return spriteRef.GetTorsoFrom(torsos, false, team);
	}

	Sprite FetchSkinSprite(int index)
	{
        return null;
	}

	#region other

	/// <summary>
	/// Builds a new man from the avatar's hair, job and skin, so SetMan never sees it as the
	/// current one and always redraws.
	/// </summary>
	public void SetAvatar(avatar a)
	{
		man m = new man();

		m.hairType = a.hairType;
		m.hairColor = a.hairColor;
		m.jobType = a.jobType;
		m.skinColor = a.skinColor;


		SetMan(m);
	}

	/// <summary>
	/// Clears the cached sprites, redraws, restores the saved scale and removes the dead state and
	/// skull, then hands the man to every manDrawer below. That search also finds this component,
	/// but the repeated call returns at once because current already equals m.
	/// </summary>
	public void SetMan(man m)
	{
		//don't do it if this man is already set
		if (current == m)
		{
			return;
		}

		torsos = null;
		skins = null;

		current = m;
		Generate();

		transform.localScale = originalTransform;
		dead = false;
		if (skull != null) { Destroy(skull); }
		manDrawer[] m2 = GetComponentsInChildren<manDrawer>();

		foreach (manDrawer md in m2)
		{
			md.SetMan(m);
		}
	}

	/// <summary>
	/// Turns every part a fully opaque grey of its own luminance, so pure red becomes about 0.3
	/// grey, adds a skull when abilityPrefabs.inst exists, and drops a running pose to the matching
	/// standing one.
	/// </summary>
	public void SetDeadFade()
	{
		//nullcheck so this doesn't crash in units
		if (drawBody == null)
		{
			return;
		}

		SpriteRenderer[] s = drawBody.GetComponentsInChildren<SpriteRenderer>();

		foreach (SpriteRenderer r in s)
		{
			float coloro = r.color.grayscale;
			r.color = new Color(coloro, coloro, coloro, 1f);
		}

		if (abilityPrefabs.inst != null)
		{
			skull = Instantiate(abilityPrefabs.inst.skullSpinNoDisappear);
			skull.layer = gameObject.layer;
			// The skull sits at drawBody's position, 4 units lower in z, with this object's scale,
			// and is parented here so SetMan can destroy it.
			skull.transform.position = drawBody.position + new Vector3(0, 0, -4);
			skull.transform.localScale = transform.localScale;
			skull.transform.parent = transform;
		}

		//reduce to idle:stand pose if running when dead
		if (currentState == 2)
		{
			currentState = 0;
		}

		if (currentState == 3)
		{
			currentState = 1;
		}
	}

	#endregion

	/// <summary>
	/// Hides the figure, then redraws it; DoUpdate restores originalTransform on the next played
	/// frame while a man is set.
	/// </summary>
	public void SetColor(Color c)
	{
		Destruct();
		currentColor = c;
		Generate();
	}

	public void Refresh()
	{
		Destruct();
		Generate();
	}

	/// <summary>
	/// DoUpdate runs only in play mode with a man set. An outline copy then adopts its parent
	/// manDrawer's man whenever they differ, which redraws it through SetMan.
	/// </summary>
	void Update()
	{
		if (current != null)
		{
			if (Application.isPlaying)
			{
				DoUpdate();
			}
		}

		if (isOutline)
		{
			if (transform.parent.GetComponent<manDrawer>() != null)
			{
				if (current != transform.parent.GetComponent<manDrawer>().current)
				{
					SetMan(transform.parent.GetComponent<manDrawer>().current);
				}
			}
		}
	}

	/// <summary>
	/// Resets position and scale from the saved values every frame, so other changes to them do not
	/// last.
	/// </summary>
	void DoUpdate()
	{
		if (mobName.Length > 0)
		{
			// A mob is mirrored on x and shifted four units right of originalPos.
			transform.localScale = new Vector3(-originalTransform.x, originalTransform.y, originalTransform.z);
			transform.localPosition = originalPos + new Vector3(4, 0);
		}
		else
		{
			transform.localPosition = originalPos;
			transform.localScale = originalTransform;

			// The dead flag makes SetDeadFade run once per death; SetMan clears it.
			if (current.dead)
			{
				if (!dead)
				{
					dead = true;
					SetDeadFade();
				}
			}

			if (current.mobName.Length <= 0)
			{
				switch (currentState)
				{
				case 0:

					body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(0);
					skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(0);
					currentFrame = 0;
					break;
				case 1:
					body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(1);
					skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(1);
					currentFrame = 0;
					break;
				case 2:
					// At animScale 1 the frame steps about every 0.2 s through 0, 1, 2, 3 and back
					// to 0, and the torso is refetched only on a step or on the first frame of a
					// run.
					timer -= unit.dt() * animScale;

					if (timer < 0)
					{
						currentFrame++;

						if (currentFrame > 3)
						{
							currentFrame = 0;
						}

						body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(2 + currentFrame);
						skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(2 + currentFrame);
						timer = runFrameTime;
					}

					if (prevState != currentState)
					{
						body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(2 + currentFrame);
						skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(2 + currentFrame);
					}
					break;
				case 3:
					timer -= unit.dt() * animScale;

					if (timer < 0)
					{
						currentFrame++;
						if (currentFrame > 3)
						{
							currentFrame = 0;
						}
						body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(6 + currentFrame);
						skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(6 + currentFrame);
						timer = runFrameTime;
					}

					if (prevState != currentState)
					{
						body.GetComponent<SpriteRenderer>().sprite = FetchArmorSprite(2 + currentFrame);
						skin.GetComponent<SpriteRenderer>().sprite = FetchSkinSprite(2 + currentFrame);
					}
					break;
				}

				prevState = currentState;

				// With stopDisplacing set, parts keep their last positions and the leg sprite is
				// not changed.
				if (!stopDisplacing)
				{
					SetDisplacement();
				}
			}
		}
	}

	/// <summary>
	/// Sets alpha a on every renderer under drawBody, keeping its color, but layer 25 renderers get
	/// a fifth of it, so 0.5 gives them 0.1. hideSkin then disables the skin renderer, and nothing
	/// here enables it again.
	/// </summary>
	public void SetOpacity(float a)
	{
		if (drawBody == null)
		{
			return;
		}
		if (drawBody.GetComponentsInParent<SpriteRenderer>() == null)
		{
			return;
		}
		SpriteRenderer[] rs = drawBody.GetComponentsInChildren<SpriteRenderer>();

		foreach (var r in rs)
		{
			Color c = r.color;
			r.color = new Color(c.r, c.g, c.b, a);

			if (r.gameObject.layer == 25)
			{
				r.color = new Color(c.r, c.g, c.b, a * 0.2f);
			}
		}

		if (hideSkin)
		{
			skin.GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
