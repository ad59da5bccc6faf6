/*
 * Shows the world-map shop button only when the avatar stands on a map location with an available
 * shop and no loading screen, cutscene or menu is up. While the mouse is over it, the button shows
 * its hover frame and sets the static overlapping flag. A click opens the shop with that
 * location's state ID. Update only sets the target alpha a, and LateUpdate eases toward it at 5
 * per second.
 */
using UnityEngine;

public class shopButton : MonoBehaviour {

	Sprite[] frames;
	SpriteRenderer sr;
	Collider2D col;

	float a;
	public static bool overlapping = false;
	void Start () 
	{
		sr = GetComponent<SpriteRenderer>();
		// frames needs at least two sprites: index 0 is the normal look and index 1 the hover
		// look.
		frames = Resources.LoadAll<Sprite>("shopButton");
		col = GetComponent<Collider2D>();
		sr.enabled = true;
	}

	void Update () 
	{
		// The flag is cleared every frame and set again only while the mouse is over the button.
		overlapping = false;

		if (loadingScreen.isLoading || fgm.cutscene || systemMenu.active || shop.active || partyMenu.enabled || TotemMenu.active)
		{
			a = 0;
			return;
		}

		worldMapNode w = worldMapAvatar.inst.host;
		if ( w == null || !(w is mapLocation) )
		{
			a = 0;
			return;
		}

		if (shop.active)
		{
			a = 0;
			return;
		}

		if (shopLocation.ShopAt(w) == null || !shopLocation.ShopAt(w).Available())
		{
			a = 0;
			return;
		}

		a = 1f;

		Vector2 mPos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		
		if (col.OverlapPoint(mPos) && !partyMenu.enabled)
		{
			sr.sprite = frames[1];

			overlapping = true;

			if (FInput.GetMouseButtonDown(0))
			{
				shop.active = true;
				shop.shopState ss = shopLocation.ShopAt(w);
				shop.GetShopStateAndRefresh( ss.ID );
				soundPlayer.PlayFromResources( "sounds/equipAccessory", 1f, 1f );
			}
		}
		else
		{
			sr.sprite = frames[0];
		}
	}

	void LateUpdate () 
	{
		float b = tools.FloatMoveTo(sr.color.a, a, Time.deltaTime * 5);
		tools.SetAlpha(sr, b);
	}
}
