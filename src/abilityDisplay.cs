/*
 * Fills a tooltip panel from either an ability or an item: icon, name, one-line description,
 * after-use icons, damage, cooldown, hit count, firing-mode labels and weapon icons. SetAbility
 * hands useItem abilities to SetItem, and a null argument blanks the panel and hides its lower
 * half.
 */
using UnityEngine;

public class abilityDisplay : MonoBehaviour
{
	public SpriteRenderer icon;

	public readOut nameText;

	public readOut description;

	public TextMesh dmgNum;

	public TextMesh cdNum;

	public TextMesh xNum;

	public SpriteRenderer infinSymbol;

	public GameObject moveAfterCast;

	public GameObject actAfterCast;

	public GameObject lowerHalf;

	public GameObject dmgParent;

	public GameObject cdParent;

	public TextMesh auto;

	public TextMesh manual;

	public TextMesh adjusted;

	public SpriteRenderer[] weaponIcons;

	public GameObject manDraw;

	private void Awake()
	{
		// The panel starts blank until a caller supplies something to show.
		SetAbility(null);
	}

	public void SetItem(battleEquipable be)
	{
		if (be == null)
		{
			icon.sprite = null;
			nameText.SetText(string.Empty);
			description.SetText(string.Empty);
			lowerHalf.gameObject.SetActive(value: false);
			return;
		}
		icon.sprite = Resources.Load<Sprite>("items/" + be.spriteFilename);
		nameText.SetText(be.name);
		// Each line break becomes a single space without doubling a space already beside it, so a
		// break before or after a space leaves exactly one space.
		string newString = be.description.Replace(" \n", " ");
		newString = newString.Replace("\n ", " ");
		newString = newString.Replace("\n", " ");
		description.SetText(newString);
		lowerHalf.gameObject.SetActive(value: true);
		moveAfterCast.SetActive(!be.expendsMove);
		actAfterCast.SetActive(be.canUseAbilityAfterward);
		dmgParent.gameObject.SetActive(value: false);
		cdParent.gameObject.SetActive(value: false);
		dmgNum.text = string.Empty;
		cdNum.text = string.Empty;
		xNum.text = string.Empty;
		infinSymbol.enabled = false;
		tools.SetAlpha(adjusted, 0.1f);
		tools.SetAlpha(auto, 0.1f);
		// Items show no damage, cooldown or hit count, and only the manual label stands out.
		tools.SetAlpha(manual, 0.8f);
		for (int slot = 0; slot < weaponIcons.Length; slot++)
		{
			Sprite sprite = null;
			// Only the first icon slot is used, and only for a weapon item with a type other than
			// none.
			if (slot == 0 && be is battleWeapon && ((battleWeapon)be).wepType != weaponType.none)
			{
				string wepName = ((battleWeapon)be).wepType.ToString();
				sprite = Resources.Load<Sprite>("abilityArt/weapons/wep_" + wepName.ToLower());
			}
			weaponIcons[slot].sprite = sprite;
		}
	}

	public void SetAbility(ability a)
	{
		if (a == null)
		{
			icon.sprite = null;
			nameText.SetText(string.Empty);
			description.SetText(string.Empty);
			lowerHalf.gameObject.SetActive(value: false);
			return;
		}
		if (a is useItem)
		{
			SetItem(((useItem)a).toUse);
			return;
		}
		icon.sprite = Resources.Load<Sprite>("abilityArt/16/" + a.name.ToLower());
		nameText.SetText(a.name);
		string newString = a.description.Replace(" \n", " ");
		newString = newString.Replace("\n ", " ");
		newString = newString.Replace("\n", " ");
		description.SetText(newString);
		lowerHalf.gameObject.SetActive(value: true);
		moveAfterCast.SetActive(!a.expendsMove);
		actAfterCast.SetActive(a.canUseAbilityAfterward);
		if (a.guard || a.isHeal)
		{
			dmgParent.gameObject.SetActive(value: false);
		}
		else
		{
			dmgParent.gameObject.SetActive(value: true);
		}
		cdParent.gameObject.SetActive(value: true);
		dmgNum.text = a.damage.ToString();
		// The cooldown shown is one less than totalCooldown, so a value of 3 displays 2.
		cdNum.text = (a.totalCooldown - 1).ToString();
		xNum.text = a.numHits.ToString();
		// A negative hit count shows the infinity symbol instead of a number.
		if (a.numHits < 0)
		{
			xNum.text = string.Empty;
			infinSymbol.enabled = true;
		}
		else
		{
			infinSymbol.enabled = false;
		}
		// All three labels dim to 0.1, then each mode the ability allows is raised to 0.7.
		tools.SetAlpha(adjusted, 0.1f);
		tools.SetAlpha(auto, 0.1f);
		tools.SetAlpha(manual, 0.1f);
		if (a.canUseAdjusted)
		{
			tools.SetAlpha(adjusted, 0.7f);
		}
		if (a.canUseAuto)
		{
			tools.SetAlpha(auto, 0.7f);
		}
		if (a.canUseManual)
		{
			tools.SetAlpha(manual, 0.7f);
		}
		int wepIndex = 0;
		for (int i = 0; i < weaponIcons.Length; i++)
		{
			Sprite sprite = null;
			// wepIndex skips none entries separately from i: weapons [none, A, B] with three slots
			// put A in slot 0 and B in slot 1, and leave slot 2 empty because the list has run
			// out.
			if (a.weapons.Count > i)
			{
				while (wepIndex < a.weapons.Count && a.weapons[wepIndex] == weaponType.none)
				{
					wepIndex++;
				}
				if (wepIndex < a.weapons.Count)
				{
					string wepName = a.weapons[wepIndex].ToString();
					wepIndex++;
					sprite = Resources.Load<Sprite>("abilityArt/weapons/wep_" + wepName.ToLower());
				}
			}
			weaponIcons[i].sprite = sprite;
		}
	}
}
