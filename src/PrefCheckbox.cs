/*
 * Keeps an integer PlayerPrefs flag under the key pref. Each ClickOff from menuButton flips it
 * between 0 and 1, shakes the checkbox and swaps the box sprite.
 */
using UnityEngine;

public class PrefCheckbox : MonoBehaviour
{
	public string pref;
	public SpriteRenderer box;
	public Sprite onSprite;
	public Sprite offSprite;
	private int onVal;
	public bool defaultOn;
	menuButton mb;
	void Start()
	{
		int setV = 0;
		if(defaultOn)
		{
			setV = 1;
		}
		// A value of -1 means the key is missing. The defaultOn value is then written back so the
		// key exists afterward. Any nonzero stored value shows as on.
		onVal = PlayerPrefs.GetInt(pref,-1);
		if(onVal == -1)
		{
			PlayerPrefs.SetInt(pref,setV);
			onVal = setV;
		}


		if(onVal == 0)
		{
			box.sprite = offSprite;
		}
		else
		{
			box.sprite = onSprite;
		}
		mb = GetComponent<menuButton>();

	}
	void Update()
	{

		if(mb.ClickOff())
		{

			GetComponent<Shaker>().mag = 2.5f;
			if(onVal == 0)
			{
				onVal = 1;
				PlayerPrefs.SetInt(pref,onVal);
			}
			else
			{
				onVal=0;
				PlayerPrefs.SetInt(pref,onVal);
			}
			if(onVal == 0)
			{
				box.sprite = offSprite;
			}
			else
			{
				box.sprite = onSprite;
			}
		}
	}
}
