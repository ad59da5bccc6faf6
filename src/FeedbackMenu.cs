/*
 * Runs a feedback form shown by sliding its camera in from a hidden spot. While the static active
 * flag is set, Update eases the camera to the form or the thanks view and handles closing back to
 * the system or title menu. It enables sending once both fields are long enough. After a send it
 * shows a thank-you and locks the fields for five seconds. The contact buttons open external
 * links.
 */
using UnityEngine;

public class FeedbackMenu : MonoBehaviour
{
	public Camera cam;
	public menuButton emailBtn;
    public menuButton twitterBtn;
    public menuButton sendBtn;
	public menuTextField nameField;
	public menuTextField textField;
	public menuButton backBtn;

	public GameObject thankYou;
	public SpriteRenderer shadow;
	private float shadowAlpha;

	public static bool active = false;
	private Vector3 camHome;
	private Vector3 camHide;
    private Vector3 camThanksPosition;

	private float lockOut;
	private Vector3 thanksHome;

	public menuButton thanksButton;
	public menuButton thanksBackButton;
	private bool onThanks;

	// Use this for initialization
	void Awake ()
    {
		// The hidden spot is 500 units above the form and the thanks view 500 units to its right;
		// the camera starts hidden.
		camHome = cam.transform.localPosition;
        camThanksPosition = camHome + new Vector3(500f, 0, 0);
		camHide = camHome + new Vector3(0, 500f, 0);
		cam.transform.localPosition = camHide;

		thanksHome = thankYou.transform.localPosition;

		// The shadow's authored alpha becomes the fade-in target before the shadow is made
		// transparent.
		shadowAlpha = shadow.color.a;

		cam.enabled = true;

		tools.SetAlpha(shadow, 0);
		active = false;
	}

    private bool addingText = false;
    private float _t;

	// Update is called once per frame
	void Update ()
    {
		shadow.GetComponent<menuButton>().active = active;

		emailBtn.active = active;
        twitterBtn.active = active;
		nameField.active = active;
		backBtn.active = active;
		textField.active = active;
        sendBtn.active = active;

		if(!active)
		{
			onThanks = false;
		}

		if(active)
		{
			Vector3 targetPos = camHome;
			if(onThanks)
			{
                targetPos = camThanksPosition;
			}
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, targetPos, Time.deltaTime * 12f);

			if(thanksBackButton.ClickOff())
			{
				onThanks = false;
			}
			if(thanksButton.ClickOff())
			{
				onThanks = true;
			}

			// && binds tighter than ||, so the back button always closes the form, while the Menu
			// button closes it only on the title menu; outside the title menu, closing reopens the
			// system menu.
			if(backBtn.ClickOff() || Input.GetButtonDown("Menu") && TitleMenu.Active())
            {
				active = false;
                soundPlayer.PlayFromResources("sounds/equipKey", 1, 1);
				if(!TitleMenu.Active())
				{
					systemMenu.active = true;
				}
            }

			tools.MoveAlphaTo(shadow, shadowAlpha, Time.deltaTime * 3);
		}
		else
		{
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, camHide, Time.deltaTime * 12f);
			tools.MoveAlphaTo(shadow, 0, Time.deltaTime * 3);
			// While inactive, nothing below runs.
			return;
		}

		if(active && (Input.GetButtonDown("Menu") || backBtn.ClickOff()))
		{
			if(!addingText || backBtn.ClickOff())
			{
				active = false;
				systemMenu.active = true;
				return;
			}
		}

		if(nameField.IsFocused() && Input.GetButtonDown("Tab"))
		{
			nameField.Focus(false);
			textField.Focus(true);
		}

		// Needs at least 3 name characters, 11 message characters and no lockout; e.g. a
		// 2-character name keeps Send hidden.
		if(lockOut <= 0 && nameField.Text().Length > 2 && textField.Text().Length > 10)
		{
			sendBtn.gameObject.SetActive(true);

			if(sendBtn.ClickOff())
			{
				DoSend(nameField.Text(), textField.Text());
				lockOut = 5f;
				thankYou.gameObject.SetActive(true);
				// The thank-you starts 12 units left of home and eases back through the Lerp
				// further down.
				thankYou.gameObject.transform.localPosition = thanksHome + new Vector3(-12, 0, 0);
				nameField.Reset();
				nameField.active = false;
				textField.Reset();
				textField.active = false;
				textField.GetComponent<menuButton>().ResetState();
				nameField.GetComponent<menuButton>().ResetState();
				soundPlayer.PlayFromResources("sounds/commence01", 1, 1);
			}
		}
		else
		{
			sendBtn.gameObject.SetActive(false);
		}

		thankYou.gameObject.SetActive(lockOut > 0);
		lockOut -= Time.deltaTime;
		if(lockOut > 0)
		{
			// Overrides the per-frame enabling near the top, keeping the fields disabled for the
			// lockout.
			nameField.active = false;
			textField.active = false;
		}
		else
		{
			nameField.active = true;
			textField.active = true;
		}

		thankYou.transform.localPosition = Vector3.Lerp(thankYou.transform.localPosition, thanksHome, Time.deltaTime * 12f);

		if(emailBtn.ClickOff())
		{
			Application.OpenURL("mailto:contact@obvetix.example");
		}
        else if(twitterBtn.ClickOff())
        {
            Application.OpenURL("www.twitter.com/obvetix");
        }
	}

    void DoSend(string name, string text)
    {
        Debug.Log("Attempting send.");
        Analytics.DoSendFeedback(name, text + " [" + fgm.InfoToAppendInFeedback() + "]");
    }
}
