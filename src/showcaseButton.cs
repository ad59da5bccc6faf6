/*
 * Switches between the normal and highlight sprites as the mouse enters and leaves the collider. A
 * left click while the mouse is over it flickers the sprite, plays two sounds and starts loading
 * levelToLoad.
 */
using UnityEngine;

public class showcaseButton : MonoBehaviour 
{
	SpriteRenderer sr;
	Collider2D col;

	public Sprite reg;
	public Sprite hl;

	public string levelToLoad;
	
	void Start () 
	{
		sr = GetComponent<SpriteRenderer>();
		col = GetComponent<Collider2D>();
	}
	
	void Update () 
	{
		Vector2 mPos = Camera.main.ScreenToWorldPoint( FInput.mousePosition );
		if (col.OverlapPoint( mPos ))
		{
			sr.sprite = hl;

			if (FInput.GetMouseButtonDown(0))
			{
				StartCoroutine( tools.FlickerSprite( GetComponent<SpriteRenderer>(), false ) );
				soundPlayer.PlayFromResources( "opendoor", 1f, 1f ); 
				soundPlayer.PlayFromResources( "loadsave", 1f, 1f );
				loadingScreen.LoadLevel(-1, levelToLoad, 0, true);
			}
		}
		else
		{
			sr.sprite = reg;
		}
	}
}
