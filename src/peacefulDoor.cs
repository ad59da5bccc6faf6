/*
 * Triggers the door's transition when the avatar activates it: the door loads another scene when
 * toScene is set; otherwise it enables and disables objects and can teleport the avatar to
 * toPosition, turning it and keeping the camera's offset.
 */
using UnityEngine;

public class peacefulDoor : MonoBehaviour
{
    public Transform toPosition = null;
    public GameObject toEnable;
    public GameObject toDisable;
    public SpriteRenderer sr;
    private Collider2D col;

    public Vector3 displace;

    public string toScene = "";

    public enum makeTurn
    {
        none,
        leftDown,
        rightDown,
        leftUp,
        rightUp
    }

    public makeTurn turn = makeTurn.none;

    public string overrideButtonText = "";

    /// <summary>
    /// Re-registers with the avatar whenever enabled, because its interactable list holds only
    /// objects that were active when it was built.
    /// </summary>
    void OnEnable()
    {
        if (peacefulAvatar.inst != null)
        {
            peacefulAvatar.inst.RefreshInteractables();
        }
    }

    // Use this for initialization
    void Start ()
    {
        col = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    public void Activate()
    {
        soundPlayer.PlayFromResources("opendoor", 1, 1);
        peacefulAvatar.inst.Stop();
        // A scene load returns at once, so toEnable, toDisable and toPosition are ignored.
        if (toScene.Length > 0)
        {
            loadingScreen.LoadLevel(-1, toScene, 0, true, false);
            return;
        }

        if (toEnable != null)
        {
            toEnable.SetActive(true);
        }
        // Without a destination, only the object swap happens.
        if(toPosition == null)
        {
            if(toDisable != null)
            {
                toDisable.SetActive(false);
            }
            return;
        }
        // The camera keeps its offset from the avatar: a camera at (10,5) with the avatar at (0,0)
        // ends at (110,5) after the avatar moves to (100,0).
        Vector2 camDif = camSnapper.inst.truePos - peacefulAvatar.inst.TruePos();
        peacefulAvatar.inst.SetTruePos(toPosition.position);
        peacefulAvatar.inst.transform.position = toPosition.position;
        peaceDrawer pd = peacefulAvatar.inst.GetComponent<peaceDrawer>();
        // makeTurn.none leaves the current facing unchanged.
        switch (turn)
        {
            case makeTurn.leftDown:
                pd.facingLeft = true;
                pd.facingUp = false;
                break;
            case makeTurn.leftUp:
                pd.facingLeft = true;
                pd.facingUp = true;
                break;
            case makeTurn.rightDown:
                pd.facingLeft = false;
                pd.facingUp = false;
                break;
            case makeTurn.rightUp:
                pd.facingLeft = false;
                pd.facingUp = true;
                break;
        }
        camSnapper.inst.truePos = peacefulAvatar.inst.TruePos() + camDif;
        camSnapper.inst.transform.position = camSnapper.inst.truePos;
        if (toDisable != null)
        {
            toDisable.SetActive(false);
        }
    }
}
