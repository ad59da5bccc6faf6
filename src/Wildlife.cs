/*
 * Animates a critter that stays idle until, in any manager state other than 0, a unit comes within
 * triggerDistance; it then bounces and, if runToParent, moves toward its parent's position. Start
 * copies the position into truePos and builds the child body and shadow sprites. Each Update runs
 * FrameUpdate before WildUpdate, so the sprite drawn in a frame comes from the previous frame's
 * movement. LateUpdate writes the rounded truePos back to the transform.
 */
using UnityEngine;

public class wildlife : MonoBehaviour {
	
	public string mobName;
	private Vector2 truePos;
	public float bounceMag;
	public float bounceFreq;
	private float bounceTimer;
	private SpriteRenderer shadow;
	private SpriteRenderer body;
	/// <summary>
	/// Index layout as used here: 0 is idle facing down, 1 is idle facing up, 2–5 are the run
	/// frames facing down, and 6–9 are the run frames facing up, so the sheet needs at least ten
	/// sprites.
	/// </summary>
	private Sprite[] frames;

	public bool runFromUnits = true;
	public float triggerDistance = 100f;
	private bool triggered=false;
	public float frameLength = 0.2f;
	private float runTimer;
	private int runFrame;

	public float runSpeed = 64f;
	public bool waitOneBounce = true;
	private bool firstBounce = true;
	private bool running;
	public bool runToParent = true;
	public bool facingUp;

	public bool getWildlifeSmoke = true;

	public bool facingLeft = true;


	void Start () {
		truePos = transform.position;
		// While firstBounce is set, WildUpdate does not move the critter, so with waitOneBounce
		// the first hop plays in place until FrameUpdate clears the flag.
		firstBounce = waitOneBounce;
		Generate();
	}

	void Generate(){
		// Find frames
		frames = Resources.LoadAll<Sprite>("mobs/"+mobName);
		Sprite shad = Resources.Load<Sprite>("mobs/"+mobName+"_shadow");

		body = new GameObject("body").AddComponent<SpriteRenderer>();
		body.transform.parent = transform;
		body.transform.localPosition = new Vector3(0f,7f,0f);
		body.sprite = frames[0];

		shadow = new GameObject("shadow").AddComponent<SpriteRenderer>();
		shadow.transform.parent = transform;
		if(shad==null){
			shad = spriteRef.GetShadowSprite();
		}
		shadow.sprite = shad;
		shadow.color = new Color(0f,0f,0f,0.25f);

		// IF THE LEVEL HAS DIFFERENT SHADOWS
		if(levelShadows.inst!=null && levelShadows.inst.manShadow!=null){
			shadow.sprite = levelShadows.inst.manShadow;
			shadow.color = levelShadows.inst.shadowColor;
		}

		// The shadow sits one unit below the body and two units further along z, so it draws
		// behind the body.
		shadow.transform.localPosition = new Vector3(0f,7f,0f) + new Vector3(0f,-1f,2f);

		// Generate smoke cloud
		if(getWildlifeSmoke){
			GameObject SMOKE = GameObject.Instantiate(Resources.Load("wildlifeSmoke") as GameObject);
			SMOKE.transform.parent = body.transform;
			SMOKE.transform.localPosition = new Vector3(0f,-7f,0.1f);
		}
	}

	void Update(){
		FrameUpdate();
		WildUpdate();
	}

	void WildUpdate(){
		// Only running is cleared in state 0; triggered stays set, so a critter that was already
		// triggered starts running again once the state changes.
		if(manager.GetCurrentState() == 0){
			running = false;
		}else{
			if(runFromUnits && triggered){
				running = true;
			}
			if(runFromUnits && !triggered){
				for(int i = 0; i < manager.numUnits; i ++){
					if(manager.allUnits[i]!=null){
						if( (manager.allUnits[i].truePos - truePos).magnitude < triggerDistance){
							// The jump sound plays only on the first detection, and only when
							// firstBounce is still set, which needs waitOneBounce.
							if(!triggered && firstBounce){
								soundPlayer.PlayFromResources("sounds/jump", 1f,1f);
							}
							triggered = true;
							running = true;
						}
					}
				}
			}
			if(triggered && runToParent && !firstBounce){
				Vector2 travelPos = Vector2.MoveTowards(truePos, transform.parent.position, runSpeed * unit.dt());
				facingLeft = travelPos.x < truePos.x;
				facingUp = travelPos.y > truePos.y;
				truePos = travelPos;
			}
		}
	}

	void FrameUpdate(){

		// Facing down-left or up-right keeps the art unflipped; facing down-right or up-left
		// mirrors it.
		if(facingLeft == facingUp){
			body.transform.localScale = new Vector3(-1f,1f,1f);
		}else{
			body.transform.localScale = Vector3.one;
		}

		if(!running){
			runTimer = 0f;
			bounceTimer = 0f;
			if(facingUp){
				body.sprite = frames[ 1 ];
			}else{
				body.sprite = frames[ 0 ];
			}
		}else{
			bounceTimer += unit.dt();
			// Worked example: with bounceMag 4 and bounceFreq 10, after 0.05 s sin(0.5) is about
			// 0.479, so b is about 1.92 above the base height of 7. The absolute value turns each
			// half-wave into a hop.
			float b = Mathf.Abs(Mathf.Sin(bounceTimer * bounceFreq) * bounceMag);
			if(firstBounce)
			if(Mathf.Sin(bounceTimer * bounceFreq) < 0){
				firstBounce = false;
			}
			body.transform.localPosition = new Vector3(0, 7f + b, 0);
			if(facingUp){
				body.sprite = frames[ 6 + runFrame ];
			}else{
				body.sprite = frames[ 2 + runFrame ];
			}
			// runTimer starts at 0, so the first running frame wraps it at once and advances
			// runFrame. runFrame then cycles 0→3.
			runTimer -= Time.deltaTime;
			if(runTimer < 0){
				runTimer += frameLength;
				runFrame ++;
				if(runFrame >= 4){
					runFrame = 0;
				}
			}
		}
		
	}

	void LateUpdate(){
		transform.position = tools.RoundVector(truePos, 0.01f * truePos.y);
	}
}
