using System;
using UnityEngine;

[Serializable]
public class statMouseOver : MonoBehaviour
{
	public SpriteRenderer box;

	public readOut title;

	public readOut description;

	public SpriteRenderer abilityShow;

	public manDrawer manShow;

	public manDrawer manMouseOver;

	public abilityButton abilityMouseOver;

	public itemButton itemMouseOver;

	public ability baseAbilityMouseOver;

	public battleEquipable baseItemMouseOver;

	public SpriteRenderer key;

	public SpriteRenderer frame;

	private Collider2D bo;

	public GameObject moveAfterCast;

	public GameObject actAfterCast;

	private string prevAbilityName = string.Empty;

	private void Start()
	{
		bo = GetComponent<Collider2D>();
	}

	/// <summary>
	/// Hover sources set the mouse-over fields during the frame. All of them are cleared at the
	/// end, so the tooltip stays up only while something re-sets a field every frame.
	/// </summary>
	private void LateUpdate()
	{
		bo.enabled = true;
		moveAfterCast.SetActive(value: false);
		actAfterCast.SetActive(value: false);
		// While the selected unit aims a power, the tooltip fades and its collider is off. The
		// branches after this follow a fixed priority: man, ability, item button, base item, base
		// ability.
		if (player.inst.selected != null && player.inst.selected.aimingPower != null)
		{
			title.SetInstantText(string.Empty);
			description.SetInstantText(string.Empty);
			// Fades at 8 alpha per second, so it goes from full to empty in about 1/8 s.
			tools.SetAlpha(abilityShow, abilityShow.color.a - Time.deltaTime * 8f);
			tools.SetAlpha(frame, frame.color.a - Time.deltaTime * 8f);
			tools.SetAlpha(box, box.color.a - Time.deltaTime * 8f);
			manShow.SetMan(null);
			bo.enabled = false;
		}
		else if (manMouseOver != null && manMouseOver.current != null)
		{
			tools.SetAlpha(box, box.color.a + Time.deltaTime * 8f);
			tools.SetAlpha(frame, frame.color.a + Time.deltaTime * 8f);
			title.SetText(manMouseOver.current.firstName);
			description.SetText(manMouseOver.current.StatsString());
			tools.SetAlpha(abilityShow, abilityShow.color.a - Time.deltaTime * 8f);
			manShow.SetMan(manMouseOver.current);
		}
		else if (abilityMouseOver != null)
		{
			tools.SetAlpha(box, box.color.a + Time.deltaTime * 8f);
			tools.SetAlpha(frame, frame.color.a + Time.deltaTime * 8f);
			title.SetText(abilityMouseOver.GetAbility().name);
			tools.SetAlpha(abilityShow, abilityShow.color.a + Time.deltaTime * 8f);
			description.SetText(abilityMouseOver.GetAbility().description);
			abilityShow.sprite = Resources.Load<Sprite>("abilityArt/16/" + abilityMouseOver.GetAbility().name);
			moveAfterCast.SetActive(!abilityMouseOver.GetAbility().expendsMove);
			actAfterCast.SetActive(abilityMouseOver.GetAbility().canUseAbilityAfterward);
			SetKey();
			manShow.SetMan(null);
		}
		else if (itemMouseOver != null)
		{
			manShow.SetMan(null);
			tools.SetAlpha(box, box.color.a + Time.deltaTime * 8f);
			SetKey();
			// An item slot with no item shows "No item" with no art.
			if (itemMouseOver.be == null)
			{
				tools.SetAlpha(abilityShow, abilityShow.color.a - Time.deltaTime * 8f);
				tools.SetAlpha(frame, frame.color.a - Time.deltaTime * 8f);
				title.SetText("No item");
				description.SetText(string.Empty);
			}
			else
			{
				// The sprite name is lowercased with spaces removed. For example, "Iron Sword"
				// becomes "ironsword".
				string spriteName = itemMouseOver.be.name;
				spriteName = spriteName.ToLower();
				spriteName = spriteName.Replace(" ", string.Empty);
				abilityShow.sprite = item.FindItemSprite(spriteName);
				tools.SetAlpha(abilityShow, abilityShow.color.a + Time.deltaTime * 8f);
				tools.SetAlpha(frame, frame.color.a - Time.deltaTime * 8f);
				title.SetText(string.Empty + itemMouseOver.be.name);
				string typeLabel = itemMouseOver.type.ToString();
				description.SetText(typeLabel + "\n\n" + itemMouseOver.be.description);
			}
		}
		else if (baseItemMouseOver != null)
		{
			manShow.SetMan(null);
			tools.SetAlpha(box, box.color.a + Time.deltaTime * 8f);
			tools.SetAlpha(frame, frame.color.a + Time.deltaTime * 8f);
			SetKey();
			if (baseItemMouseOver == null)
			{
				tools.SetAlpha(abilityShow, abilityShow.color.a - Time.deltaTime * 8f);
				tools.SetAlpha(frame, frame.color.a - Time.deltaTime * 8f);
				title.SetText("No item");
				description.SetText(string.Empty);
			}
			else
			{
				string spriteName = baseItemMouseOver.name;
				spriteName = spriteName.ToLower();
				spriteName = spriteName.Replace(" ", string.Empty);
				abilityShow.sprite = item.FindItemSprite(spriteName);
				tools.SetAlpha(abilityShow, abilityShow.color.a + Time.deltaTime * 8f);
				tools.SetAlpha(frame, frame.color.a + Time.deltaTime * 8f);
				title.SetText(string.Empty + baseItemMouseOver.name);
				string typeLabel = string.Empty;
				if (baseItemMouseOver is battleConsumable)
				{
					typeLabel = "consumable";
				}
				else if (baseItemMouseOver is battleAccessory)
				{
					typeLabel = "accessory";
				}
				// The weapon check runs separately from the ones above, so a weapon always gets
				// the tool label.
				if (baseItemMouseOver is battleWeapon)
				{
					typeLabel = "tool - " + ((battleWeapon)(object)baseItemMouseOver).wepType;
				}
				description.SetText(typeLabel + "\n\n" + baseItemMouseOver.description);
			}
		}
		else if (baseAbilityMouseOver != null)
		{
			tools.SetAlpha(box, box.color.a + Time.deltaTime * 8f);
			title.SetText(baseAbilityMouseOver.name);
			tools.SetAlpha(abilityShow, abilityShow.color.a + Time.deltaTime * 8f);
			tools.SetAlpha(frame, frame.color.a + Time.deltaTime * 8f);
			description.SetText(baseAbilityMouseOver.description);
			abilityShow.sprite = Resources.Load<Sprite>("abilityArt/16/" + baseAbilityMouseOver.name);
			manShow.SetMan(null);
		}
		else
		{
			title.SetInstantText(string.Empty);
			description.SetInstantText(string.Empty);
			tools.SetAlpha(abilityShow, abilityShow.color.a - Time.deltaTime * 8f);
			tools.SetAlpha(box, box.color.a - Time.deltaTime * 8f);
			tools.SetAlpha(frame, frame.color.a - Time.deltaTime * 8f);
			manShow.SetMan(null);
			bo.enabled = false;
		}
		manMouseOver = null;
		abilityMouseOver = null;
		itemMouseOver = null;
		baseAbilityMouseOver = null;
		baseItemMouseOver = null;
	}

	/// <summary>
	/// The keys sheet holds two animation frames per power index, so power 2 uses frames 4 and 5.
	/// Consumables use frames 8 and 9.
	/// </summary>
	private void SetKey()
	{
		key.enabled = true;
		if (abilityMouseOver == null)
		{
			if (itemMouseOver != null && itemMouseOver.be is battleConsumable)
			{
				Sprite[] keySprites = Resources.LoadAll<Sprite>("keys");
				anim2D keyAnim = key.GetComponent<anim2D>();
				keyAnim.frames[0] = keySprites[8];
				keyAnim.frames[1] = keySprites[9];
				// The current frame is shown at once so the key keeps the animation's phase.
				key.sprite = keyAnim.frames[keyAnim.currentFrame];
			}
			else
			{
				key.sprite = null;
				anim2D keyAnim = key.GetComponent<anim2D>();
				keyAnim.frames[0] = null;
				keyAnim.frames[1] = null;
			}
			return;
		}
		ability ability = abilityMouseOver.GetAbility();
		// No key is shown for abilities of units outside the player's team.
		if (ability == null || ability.parent == null || ability.parent.team != player.Team())
		{
			key.sprite = null;
			anim2D keyAnim = key.GetComponent<anim2D>();
			keyAnim.frames[0] = null;
			keyAnim.frames[1] = null;
			return;
		}
		if (abilityMouseOver != null)
		{
			int powerIndex = abilityMouseOver.powerIndex;
			anim2D keyAnim = key.GetComponent<anim2D>();
			Sprite[] keySprites = Resources.LoadAll<Sprite>("keys");
			keyAnim.frames[0] = keySprites[powerIndex * 2];
			keyAnim.frames[1] = keySprites[powerIndex * 2 + 1];
			key.sprite = keyAnim.frames[keyAnim.currentFrame];
		}
		else if (itemMouseOver != null)
		{
			if (itemMouseOver.type == itemButton.itemType.consumable)
			{
				anim2D keyAnim = key.GetComponent<anim2D>();
				Sprite[] keySprites = Resources.LoadAll<Sprite>("keys");
				key.sprite = keyAnim.frames[keyAnim.currentFrame];
				keyAnim.frames[0] = keySprites[8];
				keyAnim.frames[1] = keySprites[9];
			}
			else
			{
				key.sprite = null;
				anim2D keyAnim = key.GetComponent<anim2D>();
				keyAnim.frames[0] = null;
				keyAnim.frames[1] = null;
			}
		}
		else
		{
			key.sprite = null;
			anim2D keyAnim = key.GetComponent<anim2D>();
			keyAnim.frames[0] = null;
			keyAnim.frames[1] = null;
		}
	}
}
