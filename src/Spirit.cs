using UnityEngine;

public class Spirit : MonoBehaviour
{
	public static bool allowInteract = true;

	public SpriteRenderer highlight;

	public GameObject toEnable;

	private bool hidden = true;

	private void Start()
	{
	}

	private void Update()
	{
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
		// Ignored during cutscenes, menus, the system menu, or while interaction is off for every
		// spirit.
		if (allowInteract && !fgm.cutscene && !manager.MenuOrCutscene() && !systemMenu.active)
		{
			// Within 12 world units of the cursor, the highlight fades in at one alpha per second.
			if (Vector2.Distance(mousePos, base.transform.position) < 12f && hidden)
			{
				tools.SetAlpha(highlight, highlight.color.a + Time.deltaTime);
				if (FInput.GetMouseButtonDown(1))
				{
					// Reveals only once; hidden stays false after this, so the highlight fades
					// out.
					toEnable.SetActive(value: true);
					hidden = false;
				}
			}
			else
			{
				tools.SetAlpha(highlight, highlight.color.a - Time.deltaTime);
			}
		}
	}
}
