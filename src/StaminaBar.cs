using UnityEngine;

public class staminaBar : MonoBehaviour
{
	private unit current;

	private SpriteRenderer sr;

	private int numBlips = 33;

	private int prev;

	private unit prevUnit;

	private float prevPercent;

	private ExperienceDisplay ed;

	private void Start()
	{
		ed = GetComponent<ExperienceDisplay>();
		sr = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		current = UnitCard.CURRENT;
		if (current != null)
		{
			// The remaining fraction of a 5-second turn. For example, 2 s in gives 0.6.
			float num = (5f - current.timeIntoTurn) / 5f;
			// Units the player does not command always show full.
			if (!current.PlayerIsCommander())
			{
				num = 1f;
			}
			if (current.spendingLeft == 0f)
			{
				num = 0f;
			}
			// The experience display gets the value before it is zeroed for other teams.
			ed.Set(num);
			if (current.team != player.Team())
			{
				num = 0f;
			}
			// With 33 blips, 0.6 gives ceil(19.8)-1 = 19, and empty gives -1.
			int num2 = Mathf.CeilToInt(num * (float)numBlips) - 1;
			// Running out on the same unit plays a sound and gives a strong shake. Losing a single
			// blip gives a light shake.
			if (prevPercent > 0f && num == 0f && prevUnit == current)
			{
				soundPlayer.PlayFromResources("sounds/outOfStamina", 1f, 1f);
				GetComponent<Shaker>().mag = 1f;
				Shaker[] componentsInChildren = base.transform.parent.GetComponentsInChildren<Shaker>();
				foreach (Shaker shaker in componentsInChildren)
				{
					shaker.mag = 2f;
				}
			}
			else if (prevUnit == current && num2 < prev)
			{
				GetComponent<Shaker>().mag = 0.5f;
			}
			prev = num2;
			prevPercent = num;
		}
		// Tracked even when nothing is selected, so switching units never triggers the shake or
		// sound.
		prevUnit = current;
	}
}
