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
			float percent = (5f - current.timeIntoTurn) / 5f;
			// Units the player does not command always show full.
			if (!current.PlayerIsCommander())
			{
				percent = 1f;
			}
			if (current.spendingLeft == 0f)
			{
				percent = 0f;
			}
			// The experience display gets the value before it is zeroed for other teams.
			ed.Set(percent);
			if (current.team != player.Team())
			{
				percent = 0f;
			}
			// With 33 blips, 0.6 gives ceil(19.8)-1 = 19, and empty gives -1.
			int lastBlip = Mathf.CeilToInt(percent * (float)numBlips) - 1;
			// Running out on the same unit plays a sound and gives a strong shake. Losing a single
			// blip gives a light shake.
			if (prevPercent > 0f && percent == 0f && prevUnit == current)
			{
				soundPlayer.PlayFromResources("sounds/outOfStamina", 1f, 1f);
				GetComponent<Shaker>().mag = 1f;
				foreach (Shaker shaker in base.transform.parent.GetComponentsInChildren<Shaker>())
				{
					shaker.mag = 2f;
				}
			}
			else if (prevUnit == current && lastBlip < prev)
			{
				GetComponent<Shaker>().mag = 0.5f;
			}
			prev = lastBlip;
			prevPercent = percent;
		}
		// Tracked even when nothing is selected, so switching units never triggers the shake or
		// sound.
		prevUnit = current;
	}
}
