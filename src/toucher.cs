/*
 * Tracks up to two touches each frame in screen and world space and serves them through static
 * accessors on one shared instance. Update records the starting finger distance iDist on the frame
 * a second finger arrives, so DeltaDist gives the pinch change since then. No touches, or more
 * than two, zero the stored positions and distances.
 */
using UnityEngine;

public class toucher : MonoBehaviour {

    public static toucher inst;

    public static bool isTouching;

    public int numTouches;

    public Vector2 touchOne, touchTwo;
    public Vector2 touchOneWorld, touchTwoWorld;
    public float dist, iDist;

    public bool twoDown;

    private void Awake() {
        // The first object to awake becomes inst; any other object destroys itself.
        if (inst == null) { inst = this; }
        else if (inst != this) { Destroy(gameObject); }
    }

    private void Update() {
        if (Camera.main == null) { return; }

        twoDown = false;

        // This compares against last frame's count, so iDist and twoDown are set only on the frame
        // the count becomes two; e.g. going from one to two fingers 300 px apart sets iDist to
        // 300.
        if (numTouches != 2 && Input.touchCount == 2) {
            iDist = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
            twoDown = true;
        }

        numTouches = Input.touchCount;
        if (numTouches > 0) {
            touchOne = Input.GetTouch(0).position;
        }
        if (numTouches > 1) {
            touchTwo = Input.GetTouch(1).position;
        }
        if (numTouches > 2 || numTouches <= 0) {
            isTouching = false;
            touchOne = Vector2.zero;
            touchTwo = Vector2.zero;
            inst.dist = 0;
            inst.iDist = 0;
        }
        
        // After a reset both points are zero, so dist comes out 0.
        dist = (touchOne - touchTwo).magnitude;
        
        // World points are computed even with no touches, and then map the screen origin.
        touchOneWorld = (Vector2)Camera.main.ScreenToWorldPoint(touchOne);
        touchTwoWorld = (Vector2)Camera.main.ScreenToWorldPoint(touchTwo);
    }

    public static bool IsTouching() {
        return isTouching;
    }

    public static int NumTouches() {
        // Returns 0 when no instance exists.
        if (inst == null) { return 0; }
        return inst.numTouches;
    }

    public static Vector2 TouchOneWorld() {
        return inst.touchOneWorld;
    }

    public static Vector2 TouchTwoWorld() {
        return inst.touchTwoWorld;
    }

    public static Vector2 TouchMidPoint() {
        if (inst == null) { return Vector2.zero; }
        return inst.touchOne + (inst.touchTwo - inst.touchOne) / 2;
    }

    public static Vector2 TouchWorldMidPoint() {
        return inst.touchOneWorld + (inst.touchTwoWorld - inst.touchOneWorld) / 2;
    }

    public static float GetDist() {
        return inst.dist;
    }

    public static float DeltaDist() {
        // Positive when the fingers spread and negative when they pinch; e.g. iDist 300 and dist
        // 360 give 60.
        return inst.dist - inst.iDist;
    }

    public static bool RightClickDown() {
        // Reads mouse button 0 through FInput, and gives false when no instance exists.
        if (inst != null && FInput.GetMouseButtonDown(0)) { return true; }
        return false;
    }

    public static bool RightClickUp() {
        if (inst != null && FInput.GetMouseButtonUp(0)) { return true; }
        return false;
    }

    public static bool TwoDown() {
        // Reads the live touch count rather than the twoDown field, and only on mobile platforms.
        if (Application.isMobilePlatform && Input.touchCount == 2) {
            return true;
        }
        return false;
    }

}
