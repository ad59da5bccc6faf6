/*
 * Runs in edit mode to lay out a job tile on an upgrade screen. Each Update snaps the tile to a
 * 32-unit grid after it moves, and copies the name and job number to the label, the jobTile
 * component and the object name. It also swaps the sprite when the job number changes and draws
 * lines to the tiles listed in classesToConnectTo.
 */
using UnityEngine;

[ExecuteInEditMode]
public class jobTileEditor : MonoBehaviour
{
    public string jobName;
    public LineRenderer[] lines;
    public TextMesh text;
    public string[] classesToConnectTo;
    public classUpgradeScreen parent;

    public SpriteRenderer sr;

    public int job;
    int prevJob;

    Vector3 prevPos = Vector3.zero;

    void Start()
    {

    }

    void Update()
    {
        if (prevPos != transform.position)
        {
            // The position is divided by 32, passed through tools.RoundVector and scaled back up
            // by 32. prevPos keeps the snapped position, so snapping only runs again after the
            // tile is moved.
            transform.position = tools.RoundVector(new Vector2(transform.position.x / 32, transform.position.y / 32), -1) * 32;
            prevPos = transform.position;
        }

        text.text = jobName;
        GetComponent<jobTile>().jobName = jobName;
        GetComponent<jobTile>().job = this.job;
        transform.name = jobName;

        if (sr == null)
        {
            // The child is found once by the name tier1 and then renamed, so later frames rely on
            // the cached reference.
            sr = transform.Find("tier1").GetComponent<SpriteRenderer>();
            sr.name = "spriteMan";
        }

        // The sprite is replaced only when job differs from the last value applied.
        if (this.job != prevJob)
        {
            prevJob = this.job;
            sr.sprite = parent.allSprites[this.job];
        }

        if (Application.isEditor)
        {
            UpdateLines();
        }


    }

    /// <summary>
    /// Compares each tile's jobName in upper case against the entries exactly, so the entries in
    /// classesToConnectTo must be upper case to match. Each match uses the next line, drawn from
    /// zero to the other tile's offset from this one, and leftover lines collapse to zero length.
    /// lines needs at least as many entries as there are matches.
    /// </summary>
    void UpdateLines()
    {
        int q = 0;

        for(int i = 0; i < parent.allClasses.Length; i++)
        {
            for(int j = 0; j < classesToConnectTo.Length; j++)
            {
                if (parent.allClasses[i].jobName.ToUpper() == classesToConnectTo[j])
                {
                    lines[q].SetPosition(0, new Vector3(0, 0, 0));
                    lines[q].SetPosition(1, parent.allClasses[i].transform.position - transform.position);
                    lines[q].SetColors(parent.lineColor, parent.lineColor);
                    lines[q].SetWidth(2, 2);

                    q += 1;
                }
            }
        }

        for(; q < lines.Length; q++)
        {
            lines[q].SetPosition(0, Vector3.zero);
            lines[q].SetPosition(1, Vector3.zero);
        }
    }
}
