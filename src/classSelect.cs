/*
 * Runs a point-buy screen for picking a party. Start lays out one button per job in rows of
 * rowWidth, plus totalPoints lineup slots. Each frame DoUpdate hit-tests the mouse against the
 * buttons and the done and reset boxes, colors them, and on a click adds a job to the lineup,
 * finishes or resets. A job worth n points takes one slot but uses up n of the totalPoints pips.
 * Finish turns the filled slots into man objects and sets finished, which halts DoUpdate.
 */
using UnityEngine;

public class classSelect : MonoBehaviour {
    public LineUpClass[] lineUp; // the lineup


    public int totalPoints = 10;
    public fjob[] jobs; // array of all jobs
    /// <summary>
    /// Parallel to jobs: points[i] is the cost of jobs[i].
    /// </summary>
    public int[] points; // point count of each job
    public int currentPoints; // points you have left

    public SpriteRenderer[] lineUpSprites;
    public classSelectorButton[] buttons;

    public int rowWidth; // how many per row?

    public Vector2 boundsOfEach; // size of each bounding box (not including jobname)
    public Vector2 origin; // topmost, leftmost thing.

    public Vector2 lineUpOrigin; // mapped like origin

    public GameObject selectButton;

    public Sprite[] jobSprites; // point at the indexes

    public Color regularBoxColor;
    public Color highlightBoxColor;
    public Color clickBoxColor;

    public Sprite pointSprite;

    public SpriteRenderer done;
    public SpriteRenderer reset;

    public bool finished = false;

    public man[] finishedManArray = null;


    void Update() {
        if (!finished) {
            DoUpdate();
        }
    }

    void Start() {
        currentPoints = totalPoints;

        int count = 0;
        Vector2 v = origin;

        buttons = new classSelectorButton[jobs.Length];

        for (int i = 0; i < jobs.Length; i++) {

            // Wraps to a new row: with rowWidth 3 the fourth button starts again at origin.x, one
            // boundsOfEach.y lower.
            if (count >= rowWidth) {
                v = new Vector2(origin.x, v.y - boundsOfEach.y);
                count = 0;
            }
            buttons[i] = Instantiate(selectButton).GetComponent<classSelectorButton>();
            buttons[i].transform.parent = transform; // set the parent
            buttons[i].transform.localPosition = v; // assign to a spot

            // jobSprites is indexed by job value minus 1, so job value 1 uses jobSprites[0].
            buttons[i].Set(jobSprites[(int)jobs[i] - 1],jobNames.JobName(jobs[i]), points[i], jobs[i]);


            count++;
            v = v + new Vector2(boundsOfEach.x, 0);
        }

        // initialize linup
        lineUpSprites = new SpriteRenderer[totalPoints];
        lineUp = new LineUpClass[totalPoints];

        for (int i = 0; i < totalPoints; i++) {
            lineUpSprites[i] = spriteRef.GetSpriteObject("classSelectSR").GetComponent<SpriteRenderer>();
            lineUpSprites[i].gameObject.layer = gameObject.layer;
            lineUpSprites[i].transform.parent = transform;
            // Lineup slots sit 20 units apart to the right of lineUpOrigin.
            lineUpSprites[i].transform.localPosition = lineUpOrigin + new Vector2(20,0) * i;
            lineUpSprites[i].sprite = pointSprite;
            lineUp[i] = new LineUpClass();
        }
    }

    // add a class to the first spot that doesn't have a value
    public void AddToLineUp(classSelectorButton csb) {
        Debug.Log("adding");

        for (int i = 0; i < totalPoints; i++) {
            // A slot whose job value is 0 or below counts as empty. Only the first empty slot is
            // filled; if none is empty, nothing is added and no points are spent.
            if ((int)lineUp[i].jobIndex <= 0) {
                // it's NONE
                lineUp[i].jobIndex = csb.jobIndex;
                lineUp[i].pointValue = csb.points;
                // DoUpdate only calls this for buttons costing no more than currentPoints, so
                // clicks from there never take it below 0.
                currentPoints -= csb.points;
                Debug.Log(csb.points);
                break;
            }
        }
    }

    // clicking the done button
    public void Finish() {

        // count the number of nonempty slots
        // if lineup[0] = NONE, then count = 0

        int count = totalPoints;

        // Slots fill from the front and are only cleared all together by Reset, so the index of
        // the first empty slot equals the number of chosen jobs.
        for (int i = 0; i < totalPoints; i++) {
            if ((int)lineUp[i].jobIndex <= 0) {
                // is NONE
                count = i;
                break;
            }
        }

        finishedManArray = new man[count];
        for (int i = 0; i < count; i++) {
            finishedManArray[i] = basicMen.GetManFromJob(lineUp[i].jobIndex);
            Debug.Log(finishedManArray[i].jobType);
        }

        finished = true;

    }

    // clicking the reset button
    public void Reset() {
        // Only the data is cleared here; DoUpdate redraws the slot sprites on the next frame.
        lineUp = new LineUpClass[totalPoints];
        for (int i = 0; i < totalPoints; i++) {
            lineUp[i] = new LineUpClass();
        }
        currentPoints = totalPoints;
        // Clearing finished lets Update call DoUpdate again.
        finished = false;
    }

    void DoUpdate() {
        Vector2 v = uiCam.UICam().ScreenToWorldPoint(FInput.mousePosition);
        for (int i = 0; i < buttons.Length; i++) {
            // mouse is over button, box is highlighted.
            classSelectorButton cs = buttons[i];
            // Buttons costing more than the points left never highlight and ignore clicks.
            if (cs.points <= currentPoints && cs.GetComponent<Collider2D>().OverlapPoint(v)) {
                cs.box.color = highlightBoxColor;
                if (FInput.GetMouseButton(0)) {
                    cs.box.color = clickBoxColor;
                }
                if (FInput.GetMouseButtonDown(0)) {
                    // adding to lineup
                    AddToLineUp(cs);
                }
            } else {
                cs.box.color = regularBoxColor;
            }
        }

        // Done and reset respond only once at least one point has been spent.
        bool canDone = currentPoints < totalPoints;

        if (done.GetComponent<Collider2D>().OverlapPoint(v) && canDone) {
            done.color = highlightBoxColor;
            if (FInput.GetMouseButton(0)) {
                done.color = clickBoxColor;
            }
            if (FInput.GetMouseButtonDown(0)) {
                Finish();
            }
        } else {
            done.color = regularBoxColor;
        }
        if (reset.GetComponent<Collider2D>().OverlapPoint(v) && canDone) {
            reset.color = highlightBoxColor;
            if (FInput.GetMouseButton(0)) {
                reset.color = clickBoxColor;
            }
            if (FInput.GetMouseButtonDown(0)) {
                Reset();
            }
        } else {
            reset.color = regularBoxColor;
        }

        // Example with totalPoints 10 and jobs worth 3 and 2: slots 0 and 1 show job sprites and
        // bring localCount to 5, slots 2 to 6 show one pip each down to 0, and slots 7 to 9 go
        // blank.
        int localCount = totalPoints; // the number of points that would be shown if they weren't from a class

        for (int i = 0; i < totalPoints; i++) {
            LineUpClass l = lineUp[i];

            if (localCount <= 0) {
                lineUpSprites[i].sprite = null;
                continue;
            }

            if ((int)l.jobIndex <= 0) { // none
                localCount--;
                lineUpSprites[i].sprite = pointSprite;
            } else {
                localCount -= l.pointValue;
                lineUpSprites[i].sprite = jobSprites[(int)l.jobIndex - 1];
            }
        }
    }

    /// <summary>
    /// An empty slot has pointValue 1, so it accounts for exactly one pip in DoUpdate.
    /// </summary>
    public class LineUpClass {
        public fjob jobIndex = fjob.NONE;
        public int pointValue = 1;
        public LineUpClass() {
            jobIndex = fjob.NONE;
            pointValue = 1;
        }
    }

}
