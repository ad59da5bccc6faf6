/*
 * Reveals a string one character at a time on any TextMesh, TextMeshPro or UI.Text found on the
 * same object, and plays talk sounds while it types. SetText resets state and starts
 * SetTextRoutine. That routine can first run RunAhead, which lays out the full string word by word
 * with line breaks, and then passes RichTextSubstring a growing count of visible characters.
 * Hidden characters stay in the string as transparent text, so wrapping does not shift as letters
 * appear. The public done flag becomes true after the last character is shown.
 */
using UnityEngine;
using System.Collections;

// Scriptable textbox.
public class readOut : MonoBehaviour
{
	[TextArea(3, 10)]
	public	string text;				// This is the string to display.
	
	public float	timePerCharMS = 100f;	// Speed at which to display to characters.
	public float	timeBetweenSayMS = 200f;
	private float	scaledTimePerCharMS = 100f;
	public	bool	sayLetters;				// Does this readout character's talking sounds?
	private int		currentChar;			// The index for the above string.
	private string	currentText = string.Empty;
	public	AudioClip talkSound;
	/// <summary>
	/// Maximum renderer width in world units before RunAhead breaks the line at the last space.
	/// </summary>
	public	float	bound = 1000f;
	
	private float	timer;
	private float	sayTimer;

	public	bool	done;					// Is it done talking? This should be used by any 
											// external scripts that are waiting for readouts.
	
	public	bool	finishWithAnyKey;		// True if the player can press any key to finish it?
	public 	bool	instantFinish;			// Set to true to skip all typing?
	
	public bool sigian;
	private TextMesh tm;
	private TMPro.TextMeshPro tmp;
	public bool isRunningAhead;
	public bool canSkip = true;
	
	private UnityEngine.UI.Text uiText;
	
	/// <summary>
	/// Count of visible characters in total; RunAhead runs while it is still zero, so the whole
	/// laid-out string renders transparent.
	/// </summary>
	private int currentCharInSetText;
	/// <summary>
	/// Last string passed on by SetText, including any padding; a repeat call with the same string
	/// only marks done.
	/// </summary>
	private string lastSet = string.Empty;
	/// <summary>
	/// Full string as laid out by RunAhead, with some spaces turned into newlines; the routine
	/// reveals this rather than tex.
	/// </summary>
	private string total;
	
	public bool doNotRunAhead;
    private Coroutine currentRoutine;
    private bool skipUpdate;
    private int numSigRC = 10;
    private static readonly int numSigianReadoutCharacters = 10;
		
	/// <summary>
	/// Sets both the base and the scaled delay, so a routine that is already running picks up the
	/// new speed on its next character.
	/// </summary>
	public void SetTimePerChar(float f)
	{
		this.timePerCharMS = f;
		this.scaledTimePerCharMS = f;
	}
	
	void Awake()
	{
		this.tm = GetComponent<TextMesh>();
		this.uiText = GetComponent<UnityEngine.UI.Text>();
		this.tmp = GetComponent<TMPro.TextMeshPro>();
	}
	
	void Start () 
	{
		this.scaledTimePerCharMS = this.timePerCharMS;
		
		if(GetComponent< AudioSource >() != null)
		{
			GetComponent< AudioSource >().spatialBlend = 0;
            GetComponent<AudioSource>().outputAudioMixerGroup = tools.SFXMixerGroup();
		}
		
		if(this.sayLetters && GetComponent< AudioSource >() == null)
		{
			sayLetters = false;
		}
		// Any value unequal to text works here, so the following SetText cannot hit the repeat
		// check and return early.
		this.lastSet = "arbitrarything";
		this.SetText(this.text, 1f, false);	
	}
	
	/// <summary>
	/// Returns s with its first visibleChars characters visible and the rest wrapped in a fully
	/// transparent color tag, e.g. "Hello world" with 5 gives "Hello&lt;color=#ffffff00&gt;
	/// world&lt;/color&gt;". With sigian, the last numSigRC visible characters are drawn as colored
	/// bars instead, and spaces stay spaces.
	/// </summary>
	public static string RichTextSubstring(string s, int visibleChars, bool sigian = false, int numSigRC = -1)
    {
        if (numSigRC < 0) numSigRC = numSigianReadoutCharacters;

		if(sigian)
        {
            //   The substring can be no longer than the string we're given
            //   From that, the length of the colored part can't be longer than the original substring.
            int SigLen = numSigRC;

            // Early on, fewer characters are visible than there are bars, so the whole visible
            // part becomes bars; e.g. 4 visible characters with 10 bars gives 4 bars and no plain
            // text.
            if (SigLen > visibleChars)
                SigLen = visibleChars;   

            int RestLen = visibleChars - SigLen;

            // Generate the colors.
            string s1 = s.Substring(0, visibleChars - SigLen);
            string s1out = string.Empty;
            char[] c = s1.ToCharArray();

            string ya = ColorUtility.ToHtmlStringRGBA(UnityEngine.Color.yellow);

            for(int i = 0; i < s1.Length; i++)
            {
                // Yellow glitch.
                if(UnityEngine.Random.Range(0f, 1f) < 0.15f / s1.Length)
                {
                    Color glitchColor = UnityEngine.Color.Lerp(new Color(0.85f, 0.81f, 0.4f, 0.8f), new Color(1f, 1f, 1f, 0.8f), UnityEngine.Random.Range(0f, 1f));
                    s1out += "<color=#" + ColorUtility.ToHtmlStringRGBA(glitchColor) + ">";

                    // Get more than one character for the glitch.
                    int glitchSize = UnityEngine.Random.Range(1, 1);
                    for(int j = 0; j < glitchSize; j++)
                    {
                        if(i + j < s1.Length)
                        {
                            s1out += c[i + j];
                            if(j > 0) i++;
                        }
                    }

                    s1out += "</color>";
                }
                 else
                {
                    s1out += c[i];
                }
            }
        
            string s2 = string.Empty;
            char[] d = s.ToCharArray();

            for (int i = 0; i < SigLen; i++)
            {      
                // The lerp factor runs from 1 at the first bar to 1/SigLen at the last, so bars
                // shift from white toward the red-pink color nearest the reveal point.
                Color col = UnityEngine.Color.Lerp(new Color(0.75f, 0.11f, 0.4f, 0.8f), new Color(1,1,1,0.8f), (float)(SigLen - i) / (float)SigLen);
                
                if(UnityEngine.Random.Range(0f, 1f) < 0.2f) col = UnityEngine.Color.yellow;

                string dd = ColorUtility.ToHtmlStringRGBA(col);
                s2 += "<color=#" + dd + ">";
                if(SigLen - 1 - i == 0)
                    s2 += (d[RestLen + i] == ' ') ? " " : "|";
                else
                    s2 += (d[RestLen + i] == ' ') ? " " : "|";
                
                s2 += "</color>";
            }

            string s3 = s.Substring(visibleChars, s.Length - visibleChars);
            string result = s1out + s2 + "<color=#ffffff00>" + s3 + "</color>";
            return result;
        }
        
		string newString = s.Substring(0, visibleChars);
		string otherPart = s.Substring(visibleChars, s.Length - visibleChars);
		string total = newString + "<color=#ffffff00>" + otherPart + "</color>";
		
		return total;
	}
	
	private void Set(string s)
	{
		if(tm != null) tm.text = s;
		if(tmp != null) tmp.text = s;
		if(uiText != null) uiText.text = s;
	}
	
	private void SaySound()
	{
		if(talkSound != null && sayTimer < 0f)
		{
			if(GetComponent< AudioSource >() != null)
			{
				GetComponent< AudioSource >().PlayOneShot(talkSound);
			} else {
				soundPlayer.PlayClip(talkSound);
			}
			
			sayTimer = timeBetweenSayMS / 1000f;
		}
	}
	
	private IEnumerator SetTextRoutine(string tex, float speed = 1f)
    {
		this.sayTimer = timeBetweenSayMS / 1000f * 0.3f;
		
		this.currentText = string.Empty;
		this.currentCharInSetText = 0;
		
		if(!doNotRunAhead)
		{
			// Typing waits here until the layout pass has placed every line break.
			yield return StartCoroutine(RunAhead(tex));
		}
		else
		{
			total = tex;
		}
	
		int superfastCounter = 3;
		float timer = 0;
		for(int i = 0; i < tex.Length; i++)
		{
			timer -= scaledTimePerCharMS / 1000f;
			
			if(timer < 0f)
			{
				timer += 0.05f;
			}
				
			currentCharInSetText++;
			Set(RichTextSubstring(total, currentCharInSetText, sigian, numSigRC));
		
			if(!instantFinish) 
			{
				// Time per character.
				yield return new WaitForSeconds(scaledTimePerCharMS / 1000f);
			} else {
				superfastCounter--;
				if(superfastCounter <= 0)
				{
					yield return null;
					superfastCounter = 3;
				}
			}
		}
		
		this.done = true;
		instantFinish = false;
	}
	
	IEnumerator TalkSounds()
	{
		while(currentCharInSetText < total.Length)
		{
			if(talkSound != null && sayTimer < 0f)
			{
				if(GetComponent< AudioSource >() != null)
				{
					GetComponent< AudioSource >().PlayOneShot(talkSound);
				} else {
					soundPlayer.PlayClip(talkSound);
				}
			}
			
			yield return new WaitForSeconds(timeBetweenSayMS / 1000f);
		}
	}
	
	IEnumerator RunAhead(string tex)
	{
		isRunningAhead = true;
		
		// Splitting and rejoining on single spaces rebuilds tex exactly, so total keeps tex's
		// length and the reveal loop's indices still line up.
		string[] words = tex.Split(' ');
		total = words[0];
		Set(RichTextSubstring(total, 0, sigian, numSigRC));
		
		Renderer r = GetComponent< Renderer >();
		
		for(int i = 1; i < words.Length; i++)
		{
			// Frame flush.
			if(words[i].Length > 0 && words[i] != " ")
			{
				// A frame passes so the renderer bounds reflect the last Set before the width is
				// measured; empty words from doubled spaces skip the wait.
				yield return null;
			}
			
			// Linebreak.
			if(r != null)
			{
				if(r.bounds.max.x - r.bounds.min.x > bound)
				{
					// This check runs before the next word is appended, so the newline replaces
					// the space before the word that pushed the width over.
					NewLineLastSpace();
					yield return null;
				}
			}
			
			total += " ";
			total += words[i];
			
			Set(RichTextSubstring(total, currentCharInSetText, sigian, -1));
		}
		
		if(r != null)
		{
			if(GetComponent< Renderer >().bounds.max.x - GetComponent< Renderer >().bounds.min.x > bound)
			{
				NewLineLastSpace();
				yield return null;
			}
		}
		isRunningAhead = false;
	}
	
	/// <summary>
	/// Replays the last text from the start when the object is re-enabled; lastSet is cleared first
	/// so SetText does not treat it as a repeat.
	/// </summary>
	void OnEnable()
	{
		StopAllCoroutines();
		string lt = this.lastSet;
		this.lastSet = string.Empty;
		SetText(lt);
	}
	
	public void SetText(string tex, float speed = 1f, bool noCancel = false)
	{	
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		
		if(tex == this.lastSet && !noCancel)
		{
			done = true;
			return;
		}
		
		// Pads with one space plus one per bar so the bar trail can run past the last real
		// character; e.g. "Hi" gets 2 bars and becomes "Hi" followed by 3 spaces.
		if(this.sigian)
        {
            numSigRC = numSigianReadoutCharacters;
            if (numSigRC > tex.Length) numSigRC = tex.Length;

			tex = tex + " ";
			
			for(int i = 0; i < numSigRC; i++)
			{
				tex = tex + " ";
			}
		}
		
		// Makes the next Update return at once, so a skip key press in this frame cannot set
		// instantFinish for the new text.
		this.skipUpdate = true;
		StopAllCoroutines();
		this.lastSet = tex;
		this.text = tex;
		this.currentText =  string.Empty;
		this.timer = 0f;
		this.done = false;
		
		this.scaledTimePerCharMS = this.timePerCharMS / speed;
		
		currentRoutine = StartCoroutine(SetTextRoutine(tex, speed));
		this.instantFinish = false;
	}
	
	public void SetInstantText(string tex)
	{
		this.StopAllCoroutines();
		this.text = tex;
		this.currentText = tex;
		this.total = tex;
		lastSet = this.text;

		if(currentText != tex)
		{
			GetComponent< AudioSource >().PlayOneShot(talkSound);
		}
		
		this.Set(tex);
		timer = 0f;
		done = true;
		
	}
	
	void Update () 
	{
		if (skipUpdate)
        {
            skipUpdate = false;
            return;
        }
		
		this.sayTimer -= Time.deltaTime;
		
		if(finishWithAnyKey && fgm.CutsceneKeyDown() && canSkip)
		{
			instantFinish = true;
		}
		
		if(sigian && done)
        {
			string shown = total ?? text;
			Set(RichTextSubstring(shown, shown.Length, sigian, numSigRC));
		}
		
		if(!done && currentText != text)
		{
			// This is a second decrement while typing, so the gap between talk sounds runs down at
			// twice real time during typing.
			this.sayTimer -= Time.deltaTime;
			if(sayTimer < 0f)
			{
				SaySound();
			}
		}
		
		if(done)
		{
			sayTimer = timeBetweenSayMS / 1000f;
		}
	}
	
	/// <summary>
	/// Turns the last space in total into a newline; with no space left there is nowhere to break,
	/// so typing is marked done and text is cleared.
	/// </summary>
	void NewLineLastSpace()
	{
		char[] c = total.ToCharArray();
		for(int i = c.Length - 1; i >= 0; i--)
		{
			if(c[i] == ' ')
			{
				c[i] = '\n';
				total = new string(c);
				
				return;
			}
		}
		
		this.done = true;
		this.text = string.Empty;
		
		Debug.Log("error, cannot linebreak and retain bounds");
	}
}
