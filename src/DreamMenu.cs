/*
 * Drives a toggleable overlay for choosing a vision level. Start shows buttons for visions
 * unlocked in the current save and puts a placeholder clone over each locked one. Update toggles
 * the static active flag when the main button is clicked and fades the sprite mask and audio
 * toward the open or closed state. While open, it labels the hovered vision through SetVision and
 * loads that vision's level on click.
 */
using System.Collections.Generic;
using UnityEngine;

public class DreamMenu : MonoBehaviour
{
	public static bool available = true;
	/// <summary>
	/// Static and shared: fgmDiagnostic reads it, and opening this menu turns off partyMenu and
	/// TotemMenu.
	/// </summary>
	public static bool active = false;
	public menuButton button;
	public Camera cam;
	public SpriteMask mask;
	private AudioSource aud;

	public LineRenderer selector;
	public readOut selectorText;
	public readOut selectorTextAbb;
	public List<Vision> visions;
    public GameObject unavailableVisionObj;

	[System.Serializable]
	public class Vision
	{
		public menuButton button;
		public string name;
		public string abName;
		public string levelString;
	}
	private Vision lastSet;
	// Use this for initialization
	void Start ()
    {
		aud = GetComponent<AudioSource>();

        for(int j = 0; j < visions.Count; j++)
        {
            Vision v = visions[j];
            bool unlocked = fgm.CurrentSave().HasFact("VisionUnlocked_" + v.name);
            if (unlocked)
            {
                v.button.gameObject.SetActive(true);
            }
            else
            {
                // Inactive.
                v.button.gameObject.SetActive(false);

                // Each locked vision gets a copy of unavailableVisionObj at its button's position;
                // the template is hidden after the loop so only the copies show.
                GameObject newObj = Instantiate<GameObject>(unavailableVisionObj);
                newObj.transform.position = v.button.gameObject.transform.position;
                newObj.SetActive(true);
            }
        }
        unavailableVisionObj.SetActive(false);
    }

	// Update is called once per frame
	void Update ()
    {
		if(button.ClickOn() && !systemMenu.active)
        {
            soundPlayer.PlayFromResources("sounds/equipKey", 1, 1);
			StartCoroutine(tools.FlickerButton(button));
			active = !active;
			if(!active)
			{

			}
			if(active)
			{
				partyMenu.enabled = false;
				TotemMenu.active = false;
			}
		}

		if(active)
		{
			// Frame-rate-scaled easing: each frame closes a fraction of the gap, e.g. about 2/60
			// of it at 60 fps when opening and 5/60 when closing, so hiding is faster.
			mask.alphaCutoff = Mathf.Lerp(mask.alphaCutoff, 0, Time.deltaTime * 2f);
			aud.volume = Mathf.Lerp(aud.volume, 0.35f, Time.deltaTime);
		}
		else
		{
			mask.alphaCutoff = Mathf.Lerp(mask.alphaCutoff, 1, Time.deltaTime * 5f);
			aud.volume = Mathf.Lerp(aud.volume, 0, Time.deltaTime);
		}

		// If no vision is hovered this frame it stays false, and then the labels are cleared and
		// the selector hidden.
		bool givenTextSomething = false;
		if(active)
		{
			for(int j = 0; j < visions.Count; j++)
			{
				if(visions[j].button.MouseOver())
				{
					SetVision(visions[j]);
					givenTextSomething = true;

					if(visions[j].button.ClickOn())
					{
                        soundPlayer.PlayFromResources("sounds/goToBattle", 1, 1);
						StartCoroutine(tools.FlickerObject(visions[j].button.gameObject, false));
						loadingScreen.LoadLevel(-1, visions[j].levelString, 0, true, false);
						active = false;
					}
				}
			}
		}

		if(!givenTextSomething)
		{
			selectorText.SetInstantText(string.Empty);
			selectorTextAbb.SetInstantText(string.Empty);
			selector.gameObject.SetActive(false);
		}
	}

	private void SetVision(Vision v)
	{
		Vector3 selPos = selector.transform.localPosition;
		selPos.x = v.button.transform.localPosition.x + 90f;
		selector.transform.localPosition = selPos;
		// If the selector already shows this same vision, the text is not set again, so the label
		// animation is not restarted on every hovered frame.
		bool couldHaveFaded = selector.gameObject.activeSelf && v == lastSet;
		selector.gameObject.SetActive(true);
		// The selector sits 90 units right of the button, and its first point is placed back at
		// the button's position, so the line reaches the button.
		selector.SetPosition(0, v.button.transform.localPosition - selPos);
		if(!couldHaveFaded)
		{
			selectorText.SetText(v.name, 1, false);
			selectorTextAbb.SetText(v.abName, 1, false);
		}
		lastSet = v;
	}
}
