/*
 * Hover-sensitive button. Each Update tests the mouse's world point against its collider and shows
 * the selector to match, unless it is inactive (drawn at alpha 0.3) or noMouseOver is set. Click
 * and RightClick are true only on the press frame while hovered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class spawnTabletButton : MonoBehaviour
{
	public SpriteRenderer selector;

	public TextMesh number;

	public bool mouseOver;

	public bool noMouseOver;

	public bool active = true;

	private void Update()
	{
		if (!active)
		{
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
			mouseOver = false;
			selector.enabled = false;
		}
		else if (noMouseOver)
		{
			mouseOver = false;
			selector.enabled = false;
		}
		else
		{
			Vector2 point = (Vector2)Camera.main.ScreenToWorldPoint(FInput.mousePosition);
			mouseOver = GetComponent<Collider2D>().OverlapPoint(point);
			selector.enabled = mouseOver;
		}
	}

	public bool Click()
	{
		return mouseOver && FInput.GetMouseButtonDown(0);
	}

	public bool RightClick()
	{
		return mouseOver && FInput.GetMouseButtonDown(1);
	}
}
