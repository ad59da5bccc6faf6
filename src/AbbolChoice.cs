/*
 * Fades a question and its choice texts in from clear, brightens the choice under the cursor, and
 * on click stores that choice's value in the game save. After that it fades everything to clear
 * and counts down before loading the next level. Update picks the phase by whether chosen is still
 * -1, and chosen is never reset.
 */
using UnityEngine;

/// <summary>
/// One-shot story choice. It stores the picked value under keyToSet, fades out, then loads the
/// next level after a delay.
/// </summary>
public class abbolChoice : MonoBehaviour {
    public string keyToSet;
    public TextMesh[] choices;
    /// <summary>
    /// Parallel to choices by index, so values[i] must exist for every choice or a click on it
    /// throws.
    /// </summary>
    public string[] values;
    public TextMesh question;
    Color questionBaseCol;
    public string levelToLoad;
    Color[] baseCols;
    public float timeToLoadLevel = 4f;
    /// <summary>
    /// -1 means nothing has been picked yet, which keeps ChoiceUpdate running.
    /// </summary>
    int chosen = -1;

    void OnEnable() {
        Cursor.visible = false;
        // Base colors are captured before the texts are cleared, so the fade-in has a target.
        baseCols = new Color[choices.Length];
        for (int i = 0; i < choices.Length; i++) {
            baseCols[i] = choices[i].color;
            choices[i].color = Color.clear;
        }
        questionBaseCol = question.color;
        question.color = Color.clear;
        soundPlayer.PlayFromResources("sounds/examine", 1, 1);
    }

	void Update () {
        if (chosen == -1) {
            ChoiceUpdate();
        }
        else {
            ChoseUpdate();
        }
	}

    void ChoiceUpdate() {
        question.color = Color.Lerp(question.color, questionBaseCol, Time.deltaTime*10f);
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
        for (int i = 0; i < choices.Length; i++) {
            if (choices[i].GetComponent<Collider2D>().OverlapPoint(mousePos)) {
                choices[i].color = Color.Lerp(choices[i].color, baseCols[i], Time.deltaTime * 10f);
                if (FInput.GetMouseButtonDown(0)) {
                    chosen = i;
                    soundPlayer.PlayFromResources("sounds/greyknightstep", 1, 1);
                    gameSave.SetString(keyToSet, values[i]);
                }
            }
            else {
                // Choices that are not hovered settle at half their base alpha. For example, alpha
                // 1 settles at 0.5.
                choices[i].color = Color.Lerp(choices[i].color, new Color(baseCols[i].r, baseCols[i].g, baseCols[i].b, baseCols[i].a/2f), Time.deltaTime * 10f);
            }
        }
    }

    void ChoseUpdate() {
        question.color = Color.Lerp(question.color, Color.clear, Time.deltaTime * 10f);
        for (int i = 0; i < choices.Length; i++) {
            choices[i].color = Color.Lerp(choices[i].color, Color.clear, Time.deltaTime * 5f);
        }
        timeToLoadLevel -= Time.deltaTime;
        // The isLoading check stops LoadLevel from being called again on later frames while the
        // timer stays below the threshold.
        if (timeToLoadLevel <= 0.05f && !loadingScreen.isLoading) {
            loadingScreen.LoadLevel(-1, levelToLoad, 0, false, false);
        }
    }
}
