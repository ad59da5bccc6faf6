/*
 * Volume slider that stores a 0..1 position under playerPrefString. The position becomes either a
 * mixer "Volume" value between min and max or, with no mixer, the global AudioListener volume. Get
 * and Set run together on Awake, Start and OnEnable, so the saved setting is applied as soon as
 * the slider exists. While dragging, the position follows the mouse and Set runs every frame. The
 * preview sources in auds fade in at 4 per second while held and out when released, so the new
 * level can be heard.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.Audio;
public class Options_SoundSlider : MonoBehaviour {
	public AudioMixer mixer;
	public AudioSource[] auds;
	public string playerPrefString;
	private float currentPortion;
	public float min = -80f;
	public float max = 15f;
	public float raisedToPower = 1f;
	public float minX, maxX;
	menuButton mb;
	public SpriteRenderer selector;
	float vvv;
	void Awake(){
		mb = GetComponent<menuButton>();
		
		Get ();
		Set ();


	}
	void Start(){
		Get ();
		Set ();

	}
	void OnEnable(){

		Get ();
		Set ();

	}
	void Update(){

		if(mb.ClickOn() || mb.Click()){
			vvv += Time.deltaTime * 4;
			Vector3 mouseInButtonSpace = mb.Cam().ScreenToWorldPoint(FInput.mousePosition);
			mouseInButtonSpace = transform.InverseTransformPoint(mouseInButtonSpace);
			float x = mouseInButtonSpace.x;
			float port = (x - minX)/(maxX-minX);

			port = Mathf.Clamp(port, 0f, 1f);
			currentPortion = port;

			Set ();
		}else{
			vvv -= Time.deltaTime * 4;
		}
		vvv = Mathf.Clamp(vvv, 0f, 1f);
		foreach(var v in auds){
			v.volume = vvv;
			if(v.isPlaying == false){
				v.Play();
			}
		}
		Vector3 lp = selector.transform.localPosition;
		lp.x = minX + (maxX-minX)* currentPortion;
		selector.transform.localPosition = lp;
	}
	void Set(){

		currentPortion = Mathf.Clamp(currentPortion, 0f, 1f);

		// With min -80, max 15 and raisedToPower 1, a position of 0.5 gives -32.5; a power above 1
		// lowers the middle positions.
		float newV = min + (max-min)*Mathf.Pow(currentPortion, raisedToPower);


		Debug.Log("Volume: "+ newV);


		PlayerPrefs.SetFloat(playerPrefString, currentPortion);
		if(mixer != null){
			mixer.SetFloat("Volume", newV);
		}else{
			AudioListener.volume = currentPortion;
		}
	}
	void Get(){

		// -1 marks no saved setting. The position is then read back from the listener volume,
		// mapped linearly from the mixer's current value, or set to 0.7 when the mixer reports no
		// "Volume" parameter.
		float v = PlayerPrefs.GetFloat(playerPrefString, -1);
		if(v < 0){
			if(mixer == null){
				v = AudioListener.volume;
			}else{


				float volume;
				if(mixer.GetFloat("Volume", out volume)){
					v = (volume - min)/(max-min);	
					v = Mathf.Clamp(v, 0f, 1f);
				}else{
					v = .7f;
				}

			}
		}
		currentPortion = v;
		
		Vector3 lp = selector.transform.localPosition;
		lp.x = minX + (maxX-minX)*currentPortion;
		selector.transform.localPosition = lp;
	}
}
