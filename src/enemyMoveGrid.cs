/*
 * Shows a dot grid around a unit. A pool of 3000 sprite renderers is built once. The ConfigureGrid
 * coroutine places dots on the grid coordinates inside radius, either where the LineOfSight
 * polygon covers them or where cells are not blocked. LateUpdate fades the placed dots in.
 */
using UnityEngine;
using System.Collections;

public class enemyMoveGrid : MonoBehaviour {
    public unit watching;
    public float radius = 64f;

    GameObject gridObject;
    SpriteRenderer[] gridBlips;
    private int numBlips;

    public LineOfSight los;

    private Vector2 prevPos;

    Sprite bl;

    Color ccolor;

    public static Coroutine current;
    private float gridAlpha;

    void Awake() {
        MakeGrid();
    }

    void MakeGrid() {
        gridObject = new GameObject("gridObject");
        gridObject.transform.parent = transform;
        gridObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        
        // The pool size caps how many dots one grid can show.
        gridBlips = new SpriteRenderer[3000];
        numBlips = 0;

        bl = Resources.Load<Sprite>("2blip");

        ccolor = new Color(1f, 1f, 1f, 0f);

        for(int a = 0; a < gridBlips.Length; a++) {
            // Each pooled dot has a child renderer on the "highlights" layer at alpha 0.1. The
            // parent is disabled until ConfigureGrid places it.
            SpriteRenderer ng = new GameObject("bl").AddComponent<SpriteRenderer>();
            ng.color = ccolor;
            ng.transform.parent = gridObject.transform;
            ng.sprite = null;
            ng.transform.localScale = Vector3.one * 2f;

            SpriteRenderer gl = new GameObject("bl").AddComponent<SpriteRenderer>();
            gl.color = ccolor;
            gl.transform.parent = ng.transform;
            gl.transform.localScale = new Vector3(1f, 1f, 1);
            gl.gameObject.layer = LayerMask.NameToLayer("highlights");
            Color g = ccolor;
            g.a = 0.1f;
            gl.color = g;

            ng.enabled = false;
            gridBlips[numBlips] = ng;
            numBlips++;
        }
    }
    public void ClearTrails() {
        GetComponent<radialReticle>().ClearTrails();
    }
    /// <summary>
    /// With vision true, a dot appears only inside the refreshed line-of-sight polygon, and in poor
    /// visibility only where the point is lit. With vision false, a dot appears on every cell that
    /// is not blocked.
    /// </summary>
    public IEnumerator ConfigureGrid(bool vision) {
        int i = 0;

        // Every dot is hidden first so that no dots from an earlier run stay visible.
        for(int k = 0; k < gridBlips.Length; k++) {
            gridBlips[k].sprite = null;
            gridBlips[k].enabled = false;
        }

        

        float bdist = radius / 50;
        if(bdist < 8)
            bdist = 8;


        int ct = 0;
        PolygonCollider2D pcol = GetComponentInChildren<LineOfSight>().DoRefresh();
        // The coroutine waits one frame after DoRefresh before using the polygon.
        yield return 1;
		// Resetting the alpha to 0 makes the newly placed dots fade in again through LateUpdate.
		ccolor = new Color(1f, 1f, 1f, 0f);


        Gridmap gm = Gridmap.inst;
        // The scan starts at the grid coordinate closest to the lower-left corner of the square
        // that encloses the circle.
        Coord2 orig = gm.ClosestCoord(gridObject.transform.position + new Vector3(-radius, -radius, 0));
        Coord2 curS = new Coord2(orig.x, orig.y);

        // For example, with radius 64 and a cell size of 8 the diameter is 16 cells, so the
        // inclusive loops visit 17 by 17 = 289 coordinates.
        int gmDiameterX = (int)( (radius * 2) / gm.res.x);
        int gmDiameterY = (int)( (radius * 2) / gm.res.y);

        for (int x = orig.x; x <= orig.x + gmDiameterX; x++) {
            for (int y = orig.y; y <= orig.y + gmDiameterY; y++) {
                ct++;
                // The scan yields every 300 cells in vision mode and every 500 cells otherwise,
                // spreading the work over frames.
                if(ct % 300 == 0 && vision) yield return 1;
                if(ct % 500 == 0 && !vision) yield return 1;
                curS.x = x;
                curS.y = y;
                Vector3 curP = gm.CoordToVector( curS );
                float dist = Vector2.Distance(curP, gridObject.transform.position);
                // Corners of the square outside radius + 0.2 are skipped, which leaves a disc.
                if(dist > radius + 0.2f) continue;
                if(vision) {
                    if (!(pcol.OverlapPoint(curP))) continue;
                    if(mapInfo.inst.poorVisibility && !lightCollider.InLight(curP))
                        continue;
                }
                else {
                    if (gm.GetGridFromCoord(curS).blocked) continue;
                }

                // i counts the placed dots and takes the next free renderer from the pool.
                SpriteRenderer blip = gridBlips[i];
                blip.transform.parent = gridObject.transform;
                curP.z = transform.position.z;
                blip.transform.position = curP;
                blip.sprite = bl;
                blip.enabled = true;
                i++;
            }
        }
        // Any pool entries past the last placed dot are cleared.
        for (int j = i; j < gridBlips.Length; j++) {
            gridBlips[j].sprite = null;
            gridBlips[j].enabled = false;
        }
        
    }

    void LateUpdate() {
        // The shared colour approaches alpha 0.2 at a rate of 7 per second. It is applied only to
        // dots that have a sprite, meaning dots placed by ConfigureGrid.
        ccolor = Color.Lerp(ccolor, new Color(1f, 1f, 1f, .2f), Time.deltaTime * 7f);
        for (int a = 0; a < gridBlips.Length; a++) {
            if (gridBlips[a].sprite != null)
                gridBlips[a].color = ccolor;
        }
    }
}
