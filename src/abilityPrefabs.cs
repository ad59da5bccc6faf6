/*
 * Scene-wide singleton, reached through the static inst, that holds prefabs, sprites and layer
 * masks for abilities. It also maps job names to fresh ability instances and spawns hit effects at
 * a unit's position. Sprite lookups turn an angle into an array index through tools.AngleToInt.
 */
using UnityEngine;

public class abilityPrefabs : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; SpawnHitEffect reads it, so it must be set before that runs.
	/// </summary>
	public static abilityPrefabs inst;

	public GameObject unitObject;

	public GameObject[] hitEffects;

	public GameObject[] mobAttacks;

	public Sprite[] chargeWeapons;

	public GameObject kickSmoke;

	public LayerMask highlightAndUI;

	public LayerMask justHighlight;

	public LayerMask obstHitboxMask;

	public LayerMask justHitBoxMask;

	public LayerMask obstMask;

	public LayerMask visMask;

	public LayerMask justObstMask;

	public LayerMask fullObstMask;

	public LayerMask fullObstHitMask;

	public LayerMask justObstHitBoxMask;

	public LayerMask shroudMask;

	public LayerMask selectorMask;

	public LayerMask[] elevObst;

	public LayerMask[] elevHitObst;

	public Sprite[] arrowSprite;

	public Sprite[] bowSprite;

	public Sprite[] stuckArrowSprite;

	public GameObject arrow;

	public GameObject marksmanArrow;

	public GameObject spinReticle;

	public GameObject spinAnim;

	public GameObject daze;

	public GameObject haymakerAura;

	public GameObject leapExplosion;

	public GameObject leapReticle;

	public GameObject parryAura;

	public GameObject parryEx;

	public GameObject parryText;

	public GameObject parryHit;

	public GameObject parrySweet;

	public GameObject skullSpin;

	public GameObject skullSpinNoDisappear;

	public GameObject smokeTrail;

	public GameObject angleReticle;

	public GameObject smallSmokeEx01;

	public GameObject lastKill;

	public GameObject shield;

	public GameObject midBurst;

	public GameObject marksmanDropParticle;

	public GameObject bigShield;

	public GameObject bigShieldHitbox;

	public GameObject levelUp;

	public GameObject radialReticle;

	public GameObject dotsToReticle;

	public GameObject autoAura;

	public GameObject aggroPointer;

	public GameObject mobDrawer;

	public GameObject reticleDotsOnly;

	public GameObject shieldHit;

	public Material allWhite;

	public Sprite[] arts;

	public Sprite[] shields;

	/// <summary>
	/// Takes frames 2 and 5 of the firingModesAtk sheet, so the sheet needs at least six sprites;
	/// AutAtk takes frames 0 and 3. Both call Resources.LoadAll on every call.
	/// </summary>
	public Sprite[] ManAtk()
	{
		Sprite[] frames = new Sprite[2];
		Sprite[] sheet = Resources.LoadAll<Sprite>("firingModesAtk");
		frames[0] = sheet[2];
		frames[1] = sheet[5];
		return frames;
	}

	public Sprite[] AutAtk()
	{
		Sprite[] frames = new Sprite[2];
		Sprite[] sheet = Resources.LoadAll<Sprite>("firingModesAtk");
		frames[0] = sheet[0];
		frames[1] = sheet[3];
		return frames;
	}

	private void Awake()
	{
		// A copy without an fgm component destroys its object; otherwise it takes inst when there
		// is none yet or the current one's object is inactive.
		if (GetComponent<fgm>() == null)
		{
			Object.Destroy(base.gameObject);
		}
		else if (!(inst != null) || !inst.gameObject.activeSelf)
		{
			inst = this;
		}
	}

	public Sprite GetArrow(float angle)
	{
		// Indexed with 16 angle divisions; GetStuckArrow uses the same division.
		return arrowSprite[tools.AngleToInt(angle, 16)];
	}

	public Sprite GetStuckArrow(float angle)
	{
		return stuckArrowSprite[tools.AngleToInt(angle, 16)];
	}

	public Sprite GetBow(float angle, bool launched = false)
	{
		// The bow uses 8 divisions, and launched sprites start at offset 8, so a division of 3
		// reads entry 11 when launched.
		if (launched)
		{
			return bowSprite[8 + tools.AngleToInt(angle, 8)];
		}
		return bowSprite[tools.AngleToInt(angle, 8)];
	}

	/// <summary>
	/// Each call builds a new ability object, so callers get their own state; NONE and any unlisted
	/// job return null.
	/// </summary>
	public static ability GetAbilityFromJob(fjob jobType)
	{
		switch (jobNames.JobName(jobType))
		{
		case "NONE":
			return null;
		case "Soldier":
			return new charge();
		case "Fighter":
			return new riposte();
		case "Vagrant":
			return new charge();
		case "Swordsman":
			return new lunge();
		case "Archer":
			return new shoot();
		case "Knight":
			return new cyclone();
		case "Archknight":
			return new riposte();
		case "Peltast":
			return new interceptor();
		case "Warrior":
			return new cyclone();
		case "Sabreur":
			return new cleave();
		case "Ranger":
			return new piercer();
		case "Nomad":
			return new volley();
		case "Sentinel":
			return new block();
		case "Champion":
			return new crush();
		case "Assassin":
			return new assassinate();
		case "Swordmaster":
			return new chainblade();
		case "Marksman":
			return new overwatch();
		case "Medic":
			return new cure();
		case "Nurse":
			return new rejuvenate();
		case "Healmaster":
			return new fountain();
		case "Thief":
			return new stab();
		case "Rogue":
			return new blink();
		case "Valkyrie":
			return new blitz();
		case "Scout":
			return new takedown();
		case "Ram":
			return new ram();
		case "Hoofram":
			return new stampede();
		case "Cannoneer":
			return new fireCannon();
		case "Chemist":
			return new ember();
		case "Grenadier":
			return new smokescreen();
		case "Gunner":
			return new blast();
		case "Sharpshooter":
			return new rapidBlast();
		case "Verutine":
			return new spinslash();
		case "Legionnaire":
			return new advance();
		default:
			return null;
		}
	}

	/// <summary>
	/// Only the listed jobs have a defensive ability; all others return null.
	/// </summary>
	public static ability GetDefensiveAbilityFromJob(fjob jobType)
	{
		switch (jobNames.JobName(jobType))
		{
		case "Soldier":
			return new disarm();
		case "Fighter":
			return new disarm();
		case "Vagrant":
			return new charge();
		case "Swordsman":
			return new parry();
		case "Archer":
			return new dodge();
		case "Rogue":
			return new sneak();
		case "Medic":
			return new evade();
		case "Chemist":
			return new evade();
		case "Scout":
			return new spot();
		case "Thief":
			return new sneak();
		case "Cannoneer":
			return new deployCannon();
		case "Gunner":
			return new blast();
		default:
			return null;
		}
	}

	public static void SpawnHitEffect(int hitIndex, unit u)
	{
		// With a drawer the effect sits one unit below the drawn body; without one it sits six
		// units above the unit's transform. hitIndex must be a valid index into hitEffects.
		Vector2 position;
		if (u.drawer != null)
		{
			position = u.drawer.drawBody.transform.position + new Vector3(0f, -1f, 0f);
		}
		else
		{
			position = u.transform.position + new Vector3(0f, 6f, 0f);
		}
		Object.Instantiate(inst.hitEffects[hitIndex], position, Quaternion.identity);
	}
}
