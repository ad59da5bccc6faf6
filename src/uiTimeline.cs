/*
 * A UI timeline panel slides up to its home position while it is toggled on and the game is in
 * state 0, and sits 128 units lower otherwise. Toggling it on through its menu button or the
 * "TimelineButton" input rebuilds its flags: one for each living friendly and one for each active
 * timed battle effect. Update maps the mouse's horizontal position over the timeline to a preview
 * time from 0 to 5. LateUpdate eases the shared static PREVIEW_TIME toward that value and places
 * the labelled scrubber.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiTimeline : MonoBehaviour
{

	public bool enabled;
	public SpriteRenderer timeline;
	SpriteRenderer sr;
	Vector3 home;
	BoxCollider2D col;

	public static uiTimeline inst;

	public timelineFlag firstFlag;
	public timelineFlag timedFlag;
	public List<timelineFlag> flags;

	public static bool disableTimeline;

	bool visible;
	menuButton mb;

	PolygonCollider2D overlapCol;
	float preview_time = 6f;

	BoxCollider2D scaleCol;
	GameObject scrubber;
	TextMesh scrubberText;

	void Awake()
	{
		mb = GetComponent<menuButton>();
		sr = GetComponent<SpriteRenderer>();
		tools.SetAlpha(sr, 0);

		overlapCol = timeline.GetComponent<PolygonCollider2D>();
		scaleCol = timeline.GetComponent<BoxCollider2D>();

		scrubber = transform.Find("Scrubber").gameObject;
		scrubberText = scrubber.transform.Find("Scrubber Text").GetComponent<TextMesh>();
		scrubber.SetActive(false);

		tools.SetAlpha(sr, 0);

	}

	void Start()
	{
		firstFlag.gameObject.SetActive(false);

		sr = GetComponent<SpriteRenderer>();
		home = timeline.transform.localPosition;
		// Starts the timeline 128 units below home so Update can ease it into place.
		timeline.transform.localPosition = home + new Vector3(0, -128);
		col = GetComponent<BoxCollider2D>();
		tools.SetAlpha(sr, 0);
		inst = this;

		firstFlag.gameObject.SetActive(false);
		timedFlag.gameObject.SetActive(false);

		tools.SetAlpha(sr, 0);
	}

	void OnEnable()
	{
		tools.SetAlpha(sr, 0);
	}

	void Update()
	{

		inst = this;
		// Reset to -1 every frame so LateUpdate sees "no preview" unless the mouse-over branch
		// below sets a value this frame.
		preview_time = -1;

		if(fgm.CutsceneOrMenu())
		{
			return;
		}

		if (enabled && manager.GetCurrentState() == 0 && !disableTimeline)
		{
			// Moving a fraction of the remaining distance each frame gives an eased slide that
			// approaches the target without landing exactly on it.
			timeline.transform.localPosition = Vector3.Lerp(timeline.transform.localPosition, home, Time.deltaTime * 15);
		}
		else {
			timeline.transform.localPosition = Vector3.Lerp(timeline.transform.localPosition,
				home + new Vector3(0, -128), Time.deltaTime * 15);
		}

		// Returning here skips the toggle handling, so the button and key do nothing in these
		// states; visible=false makes LateUpdate fade the sprite and deactivate the button.
		if (manager.GetCurrentState() == 1 || 
            disableTimeline || fgm.cutscene ||
            manager.HasWon() || manager.HasLost())
		{
			visible = false;
			return;
		}

		visible = true;
		if (mb.ClickOn())
		{
			enabled = !enabled;
			soundPlayer.PlayFromResources("sounds/equipKey", 0.5f, 1.0f);
			StartCoroutine(tools.FlickerButton(mb));
			if (enabled) {
				Ref();
			}
		}

		if(Input.GetButtonDown("TimelineButton")) {
			soundPlayer.PlayFromResources("sounds/equipKey", 0.5f, 1.0f);
			StartCoroutine(tools.FlickerSprite(sr, false));
			enabled = !enabled;
			if (enabled) {
				Ref();
			}
		}

		if (enabled && manager.GetCurrentState() == 0 && overlapCol.OverlapPoint(uiCam.GetMousePosition()))
		{
			float mx = uiCam.GetMousePosition().x;

			float min = scaleCol.bounds.min.x;
			float max = scaleCol.bounds.max.x;

			// Example: bounds 0 to 200 with the mouse at x=50 gives 0.25, which the scaling below
			// turns into 1.25.
			float zeroOneRange = ((mx - min) / (max - min));
			zeroOneRange = Mathf.Clamp(zeroOneRange, 0, 1);

			zeroOneRange *= 5f;

			preview_time = zeroOneRange;

		}
	}

	public static float PREVIEW_TIME = -1f;

    private void LateUpdate()
    {
		// With no preview, PREVIEW_TIME eases toward 5.5 and becomes -1 once it passes 5, so it
		// runs off the end before switching off.
		if (preview_time < 0 || preview_time > 5)
		{
			if(PREVIEW_TIME >= 0) {
				PREVIEW_TIME = Mathf.Lerp(PREVIEW_TIME, 5.5f, Time.deltaTime * 12);
			} 
			if (PREVIEW_TIME > 5) {
				PREVIEW_TIME = -1;
			}
			scrubber.gameObject.SetActive(false);
		}
		else {

			if (PREVIEW_TIME < 0)
			{
				// Starting from 5 makes a fresh preview ease in from the end of the range rather
				// than from -1.
				PREVIEW_TIME = 5;
			}

			PREVIEW_TIME = Mathf.Lerp(PREVIEW_TIME, preview_time, Time.deltaTime * 12);

			float min = scaleCol.bounds.min.x;
			float max = scaleCol.bounds.max.x;

			// Inverse of the mapping in Update, e.g. 2.5 over bounds 0 to 200 gives x=100, then
			// made relative to the scrubber's parent.
			float zeroOneRange = preview_time / 5.0f;

			zeroOneRange = min + ((max - min) * zeroOneRange);

			float xpos = zeroOneRange;

			xpos -= scrubber.transform.parent.position.x;
			Vector3 move = scrubber.transform.localPosition;
			move.x = xpos;

			scrubber.transform.localPosition = move;

			scrubber.gameObject.SetActive(true);
			// Shows the target preview_time, not the eased PREVIEW_TIME, to one decimal.
			scrubberText.text = preview_time.ToString("F1");

		}

		if (!visible)
		{
			mb.active = false;
			// Alpha changes by 8 per second, so a full fade takes about an eighth of a second.
			tools.SetAlpha(sr, sr.color.a - Time.deltaTime * 8);
		}
		else
		{
			mb.active = true;
			tools.SetAlpha(sr, sr.color.a + Time.deltaTime * 8);
		}

    }

    /// <summary>
    /// Does nothing until Start or Update has set inst.
    /// </summary>
    public static void Refresh()
	{
		if (inst == null)
		{
			return;
		}
		inst.Ref();
	}

	int ind;

	/// <summary>
	/// Destroys existing flags, skipping null entries, then rebuilds the list; ind restarts at 0,
	/// so friendlies are numbered first and effects after them.
	/// </summary>
	public void Ref()
	{
		if (flags != null)
		{
			for (int i = 0; i < flags.Count; i++)
			{
				if (flags[i] == null)
				{
					continue;
				}
				Destroy(flags[i].gameObject);
			}
		}

		ind = 0;
		Debug.Log(player.inst.friendlies.Length);
		flags = new List<timelineFlag>();
		for (int i = 0; i < player.inst.friendlies.Length; i++)
		{
			// Only non-null friendlies with positive health get a flag, and ind counts only the
			// flags actually created.
			if (player.inst.friendlies[i] != null && player.inst.friendlies[i].health > 0)
			{
				timelineFlag tf = Instantiate(firstFlag.gameObject).GetComponent<timelineFlag>();
				tf.transform.parent = timeline.transform;
				tf.transform.localPosition = firstFlag.transform.localPosition;
				tf.following = player.inst.friendlies[i];
				tf.gameObject.SetActive(true);

				tf.ind = ind;
				tf.parent = this;
				ind++;

				flags.Add(tf);
			}
		}

		// Creates the shared static list when it is null so the loop below can run.
		if (TimedBattleEffect.effects == null)
		{
			TimedBattleEffect.effects = new List<TimedBattleEffect>();
		}

		for (int i = 0; i < TimedBattleEffect.effects.Count; i++)
		{
			if (TimedBattleEffect.effects[i] == null || !TimedBattleEffect.effects[i].gameObject.activeInHierarchy)
			{
				continue;
			}
			timelineFlag tf = Instantiate(timedFlag.gameObject).GetComponent<timelineFlag>();
			tf.transform.parent = timeline.transform;
			tf.transform.localPosition = timedFlag.transform.localPosition;
			tf.followingTBE = TimedBattleEffect.effects[i];
			tf.gameObject.SetActive(true);

			tf.ind = ind;
			tf.parent = this;
			ind++;

			flags.Add(tf);
		}
	}

	/// <summary>
	/// Appends one flag without rebuilding and continues the ind numbering; flags must already be
	/// non-null, which Ref ensures.
	/// </summary>
	public void AddFlag(TimedBattleEffect tbe)
	{
		timelineFlag tf = Instantiate(timedFlag.gameObject).GetComponent<timelineFlag>();
		tf.transform.parent = timeline.transform;
		tf.transform.localPosition = timedFlag.transform.localPosition;
		tf.followingTBE = tbe;
		tf.gameObject.SetActive(true);

		tf.ind = ind;
		tf.parent = this;
		ind++;

		flags.Add(tf);
	}


}
