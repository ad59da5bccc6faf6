/*
 * Saves screenshots in two ways. Pressing the Screenshot button writes a numbered file. When
 * screensWhilexecuting is set, frames go to the recordings folder while manager reports state 1
 * and for about 2 s after that.
 */
using UnityEngine;

public class screenshot : MonoBehaviour {

    #region Variables and Stuff
    private int screenShotInt;
    public bool screensWhilexecuting;
    int i, j;
    bool b;
    int jj;
    float timer = -1f;
    #endregion
    #region Screen Shot keypress

    void FixedUpdate() {
        if (screensWhilexecuting) {
            
            if (manager.GetCurrentState() == 1 || timer > 0f) {
                if (manager.GetCurrentState() != 1) {
                    // -1 marks the timer as unset. The 2 s tail starts on the first step after
                    // state 1 ends.
                    if (timer == -1f) {
                        timer = 2f;
                    }
                    timer -= Time.fixedDeltaTime;
                }
                b = true;
                jj++;
                if (jj > 3) {
                    jj = 0;
                }
                // Only every fourth fixed step is saved. Files are named by run i and frame j, so
                // the third capture of the second run is screen01_2.png.
                if (jj != 0) {
                    return;
                }
                ScreenCapture.CaptureScreenshot("recordings/screen0" + i.ToString() + "_" + j.ToString() + ".png");
                j++;
            }
            else if (b)
            {
                // Once the tail ends, the run number goes up and frame numbering starts again.
                i++;
                b = false;
                j = 0;
                timer = -1f;
            }
        }
    }

    void Update() {
        if (Input.GetButtonDown("Screenshot")) {
            ScreenCapture.CaptureScreenshot("Screenshot" + screenShotInt + ".png");
            screenShotInt += 1;
        }
    }
    #endregion
}
