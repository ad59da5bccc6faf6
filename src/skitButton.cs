/*
 * Shows a button for the next pending skit. Update picks a target alpha and a sprite based on
 * whether a skit is queued, whether the avatar stands on a map location and whether the mouse
 * hovers over the button. LateUpdate then eases the sprite's alpha toward that target. Clicking
 * while on a location takes the skit with GetSkit and plays it.
 */
using UnityEngine;

public class skitButton : MonoBehaviour {
	private SpriteRenderer sr;
	private Sprite[] frames;
    private Collider2D col;

    private Sprite[] regularFrames, importantFrames;

    private bool important;

    private float flashTimer = 0;
    static public bool overlapping = false;
    private float a;

    void Start(){
		sr = GetComponent <SpriteRenderer>();
        frames = Resources.LoadAll<Sprite>("skitButton");
        col = GetComponent<Collider2D>();

        regularFrames = Resources.LoadAll<Sprite>("skitButton");
        importantFrames = Resources.LoadAll<Sprite>("skitButtonImportant");
    
        sr.enabled = true;
    }

	void Update () {
        // While loading, in a cutscene, or with a menu or the shop open, the button fades out and
        // its label is cleared; overlapping keeps its last value here.
        if (loadingScreen.isLoading || fgm.cutscene || systemMenu.active || shop.active || partyMenu.enabled){
            a = 0;
            GetComponentInChildren<readOut>().SetText(string.Empty, 1, false);
            return;
        }
        overlapping = false;
        skit s = skit.SkitAvailable();
        if (s != null){
            important = s.important;
        }else{
            important = false;
        }
        worldMapNode n = worldMapAvatar.inst.host;
        // Away from a map location, a queued skit shows at a quarter alpha and cannot be clicked.
        if (n == null || !(n is mapLocation)){
            if (s != null){
                a = 0.25f;
            }else{
                a = 0;
            }
            return;
        }else{
            if (s != null){
                a = 0.75f;
                if (s.important){
                    flashTimer += Time.deltaTime;
                    // flashTimer wraps within 0 to 0.65 seconds, and LateUpdate uses it to blink
                    // important skits.
                    if (flashTimer > 0.65f){
                        flashTimer -= 0.65f;
                    }
                    a = 1;
                    frames = importantFrames;
                }else{
                    frames = regularFrames;
                }
            }else{
                a = 0;
                GetComponentInChildren<readOut>().SetText(string.Empty, 1, false);
                return;
            }
            Vector2 hover = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
            if (col.OverlapPoint(hover) && !partyMenu.enabled){
                overlapping = true;
                a = 1;
                // Frame 1 is the hover sprite and frame 0 is the idle one.
                sr.sprite = frames[1];
             	GetComponentInChildren<readOut>().SetText(s.SkitName(), 1, false);
                if (FInput.GetMouseButtonDown(0)){
                    skit.GetSkit().Play();
                    soundPlayer.PlayFromResources("sounds/equipKey", 1, 1);
                    GetComponentInChildren<readOut>().SetText(string.Empty, 1, false);
                }
            }else{
			    sr.sprite = frames[0];
				GetComponentInChildren<readOut>().SetText(string.Empty, 1, false);
            }
		}
	}

    void LateUpdate(){
        float b = a;
        // For the first 0.325 s of each 0.65 s cycle, an important skit that is not hovered aims
        // at half alpha, for example 0.5 instead of 1.
        if (important && !overlapping && flashTimer < 0.325f){
            b = a/2;
        }
        float newAlpha = tools.FloatMoveTo(sr.color.a, b, Time.deltaTime * 5);
        tools.SetAlpha(sr, newAlpha);
    }
}
