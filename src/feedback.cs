using UnityEngine;
using System.Collections;

public class feedback : MonoBehaviour {
	public UnityEngine.UI.InputField name;
	public UnityEngine.UI.InputField subject;
	public UnityEngine.UI.InputField message;

	public UnityEngine.UI.Button submit;
	public UnityEngine.UI.Text subText;

	private bool submitPressed = false;

	void Start () {
		submit.onClick.AddListener(OnSubmitClicked);
	}

	private void OnSubmitClicked () {
		submitPressed = true;
	}

	void Update () {
		// Submits when the button is pressed and all three fields hold at least two characters; clearing them inside
		// Submit stops it firing again next frame.
		if (submitPressed && name.text.Length > 1 && subject.text.Length > 1 && message.text.Length > 1 && submit.onClick != null) {
			StartCoroutine(Submit());
		}
		submitPressed = false;
	}

	IEnumerator Submit () {
		soundPlayer.PlayFromResources("tutSucceed", 1, 1);
		// Game info is appended in brackets to the message body.
		mono_gmail.FlambergeFeedback(name.text, message.text + " [" + fgm.InfoToAppendInFeedback() + "]", subject.text);
		name.text = "";
		subject.text = "";
		message.text = "";
		subText.text = "THANK YOU!";
		yield return new WaitForSeconds(2);
		subText.text = "SUBMIT";
	}
}
