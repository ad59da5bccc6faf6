/*
 * Takes a numbered sequence of screenshots into recordings while Win and Replay are held, and a
 * single shot on each Screenshot press.
 */
using UnityEngine;

public class debugScreenshotter : MonoBehaviour
{
	private void FixedUpdate()
	{
		if (Input.GetButton("Win") && Input.GetButton("Replay"))
		{
			this.b = true;
			// jj counts FixedUpdate steps and wraps after 7, so a shot is taken on every eighth
			// step while the keys are held.
			this.jj++;
			if (this.jj > 7)
			{
				this.jj = 0;
			}
			if (this.jj != 0)
			{
				return;
			}
			ScreenCapture.CaptureScreenshot("recordings/screen0" + this.i.ToString() + "_" + this.j.ToString() + ".png");
			this.j++;
		}
		else if (this.b)
		{
			// Releasing the keys ends the sequence: i moves to the next recording and the frame
			// number j restarts at zero.
			this.i++;
			this.b = false;
			this.j = 0;
			this.timer = -1f;
		}
	}

	private void Update()
	{
		if (Input.GetButtonDown("Screenshot"))
		{
			ScreenCapture.CaptureScreenshot("Screenshot" + this.screenShotInt + ".png");
			this.screenShotInt++;
		}
	}

	private int screenShotInt;

	public bool screensWhilexecuting;

	private float timer = -1f;

	private int i;

	private int j;

	private bool b;

	private int jj;
}
