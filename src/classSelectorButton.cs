/*
 * One job entry on the selection screen. Set, called from classSelect.Start, fills in its sprite,
 * name, job and cost, and shows only the first pnts point sprites, so a cost of 3 lights indices 0
 * to 2.
 */
using UnityEngine;

public class classSelectorButton : MonoBehaviour {
    public SpriteRenderer[] pointSprites;
    public SpriteRenderer charSprite;
    public SpriteRenderer box;
    public TextMesh jobName;
    public int points;
    public fjob jobIndex;

    public void Set(Sprite jobSprite, string job, int pnts, fjob jobNum) {
        charSprite.sprite = jobSprite;
        jobName.text = job;
        jobIndex = jobNum;
        points = pnts;
        for (int i = 0; i < pointSprites.Length; i++) {
            if (i < points) {
                pointSprites[i].enabled = true;
            } else {
                pointSprites[i].enabled = false;
            }
        }
    }
}
