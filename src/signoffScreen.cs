/*
 * Sets the nextLevel pref to 1 and turns off blips and transition sounds. After two seconds it
 * shows a prompt, and any key then returns to the newTitle scene. While the manager reports state
 * 0, it presses the phase button every 0.01 seconds.
 */
using UnityEngine;

public class signoffScreen : MonoBehaviour {

	public SpriteRenderer confirm;

	float timer = 0.01f;
	float t = 2f;

	public TextMesh tm;

	void Start()
	{
		player.noBlips = true;
		manager.inst.noTransitionSound = true;
		PlayerPrefs.SetInt("nextLevel", 1);
	}

	void Update()
	{
		t -= Time.deltaTime;
		if ( t < 0 )
		{	
			confirm.enabled = true;
			if (Input.anyKeyDown && !loadingScreen.isLoading)
			{
				player.noBlips = false;
				loadingScreen.LoadLevel(-1, "newTitle", 0, true);
			}
		} 
		else
		{
			confirm.enabled = false;
		}

		if (manager.GetCurrentState() == 0)
		{
			timer -= Time.deltaTime;
			if (timer < 0)
			{
				manager.inst.phaseButtonPressed = true;
				timer = 0.01f;
			}
		}
		else
		{
			timer = 0.01f;
		}

		// The text follows the prompt's visibility, so it appears only after the two-second wait.
		tm.gameObject.SetActive( confirm.enabled );
	}
}
