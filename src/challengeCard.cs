/*
 * Shows one saved challenge's name, map and music, and handles hover and a two-step delete.
 * Hovering a playable card highlights it and sets mapSwitcher.inst.nextMap. The first click on the
 * delete area arms deletion, and moving off that area disarms it. The card never deletes anything
 * itself; callers poll ReadyToDelete.
 */
using UnityEngine;

public class challengeCard : MonoBehaviour
{
	public SpriteRenderer portrait;
	public SpriteRenderer highlight;
	public SpriteRenderer delete;
	public SpriteRenderer deleteHighlight;
	public SpriteRenderer shadow;
	public SpriteRenderer edit;
	public SpriteRenderer editHighlight;
	public TextMesh name;
	public TextMesh lastLoc;
	public TextMesh completion;
	public TextMesh time;
	public TextMesh deleteText;
	public TextMesh editText;
	public flamChallenge currentChallenge;
	/// <summary>
	/// Refresh reads currentChallenge, so it must be assigned first.
	/// </summary>
	public void SetSave(flamChallenge g)
	{
		currentChallenge = g;
		Refresh();
	}
	
	public void Refresh()
	{
		name.text = currentChallenge.challengeName;
		lastLoc.text = currentChallenge.mapName;
		completion.text = "";
		if(currentChallenge.unplayable)
		{
			completion.text = "UNPLAYABLE\nPLEASE EDIT";
		}
		time.text = currentChallenge.musicName;
		portrait.sprite = null;



	}
	bool deleting;
	void Update()
	{
		Vector2 mp = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		// An open system menu clears only the card highlight. The early return also freezes the
		// delete and edit highlights in their current state.
		if(systemMenu.active)
		{
			highlight.enabled = false;
			return;
		}
		if(GetComponent<Collider2D>().OverlapPoint(mp) && !currentChallenge.unplayable)
		{
			highlight.enabled = true;
			mapSwitcher.inst.nextMap = currentChallenge.mapName;
		}
		else
		{
			highlight.enabled = false;
		}
		if(delete.GetComponent<Collider2D>().OverlapPoint(mp))
		{
			deleteHighlight.enabled = true;
			// Deletion is armed on a mouse press only while not already armed.
			if(!deleting)
			{
				if(FInput.GetMouseButtonDown(0))
				{
					deleting = true;
					deleteText.text = "ARE YOU SURE?";
				}
			}
		}
		else
		{
			deleteHighlight.enabled = false;
			if(deleting)
			{

				deleting = false;
				deleteText.text = "DELETE";
			}
		}
		if(edit.GetComponent<Collider2D>().OverlapPoint(mp))
		{
			editHighlight.enabled = true;
		}
		else
		{
			editHighlight.enabled = false;
		}
	}
	/// <summary>
	/// Returns false for unplayable challenges even when the pointer is over the card.
	/// </summary>
	public bool MouseOver()
	{
		if(currentChallenge.unplayable)
		{
			return(false);
		}
		Vector2 mp = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		return(GetComponent<Collider2D>().OverlapPoint(mp));
	}
	/// <summary>
	/// True only when deletion is armed and the pointer is still over the delete area.
	/// </summary>
	public bool ReadyToDelete()
	{
		Vector2 mp = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		return(delete.GetComponent<Collider2D>().OverlapPoint(mp) && deleting);
	}
}
