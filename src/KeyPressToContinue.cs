/*
 * Drives cutscene prompts. Holding the skip button fills a radial meter and skips a skippable
 * scene after 0.6 seconds. While fgm waits for a press, a prompt blinks and a backdrop darkens.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyPressToContinue : MonoBehaviour
{
	private float t = 0;
	private float ft = 0;
	public Image keypress;
	public Image skipout;

	private static float TIME_TO_SKIP = 0.6f;

	public Image bg;

	/// <summary>
	/// Holds the action that was current at the last skip, so keeping the button held does not skip
	/// again until the cutscene moves on to another action.
	/// </summary>
	private static cutsceneActionReader.action justSkipped = null;

	// Update is called once per frame
	void Update ()
	{
		if (cutsceneActionReader.currentScene != null && cutsceneActionReader.currentScene.Skippable() && cutsceneActionReader.currentAction != justSkipped)
		{
			if (fgm.SkipButtonHeld())
			{
				t += Time.deltaTime;
				if (t >= TIME_TO_SKIP)
				{
					fgm.SkipScene();
					justSkipped = cutsceneActionReader.currentAction;
					skipout.fillAmount = 0;
					t = 0;
				}
			}
			else
			{
				t = 0;
			}
		}
		else
		{
			t = 0;
		}
		skipout.fillAmount = Mathf.Lerp(skipout.fillAmount, t / TIME_TO_SKIP, Time.deltaTime * 6);



		if (fgm.IsWaitingForPress())
		{
			ft -= Time.deltaTime;
			if (ft < 0)
			{
				// ft counts down over a 0.6-second cycle, and the prompt is shown during the first
				// 0.3 seconds of each cycle.
				ft = 0.6f;
			}
			if (ft > 0.3f)
			{
				keypress.enabled = true;
			}
			else
			{
				keypress.enabled = false;
			}
			bg.color = Color.Lerp(bg.color, new Color(0, 0, 0, 0.3f), Time.deltaTime * 2);
		}
		else
		{
			ft = 0;
			keypress.enabled = false;
			bg.color = Color.Lerp(bg.color, new Color(0, 0, 0, 0), Time.deltaTime * 2);
		}
	}
}
