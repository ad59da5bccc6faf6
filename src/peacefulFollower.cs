/*
 * Makes an object trail the peaceful avatar, or overrideFollow when set, through pathfinding. Each
 * Update sets a speed from the gap, repaths every .05 seconds, steps toward the current waypoint
 * and drives the peaceDrawer's running and facing flags. LateUpdate draws at the rounded position.
 */
using UnityEngine;

public class peacefulFollower : MonoBehaviour
{
    public GameObject overrideFollow;
    path2D currentPath;
    Vector2 currentTarg;
    peaceDrawer pd;
    Vector2 truePos;

    public float keepDistance = 10;
    public float moveSpeed = 40;
    float repathTimer;
    float smokeTimer;

    private void Start()
    {
        pd = GetComponent<peaceDrawer>();
        truePos = transform.position;
    }

    private void Update()
    {
        float sp = peacefulAvatar.inst.Speed();
        float dist = (peacefulAvatar.inst.TruePos() - truePos).magnitude;
        // moveSpeed works out to the avatar's speed plus the gap capped at 48. With speed 20, a
        // gap of 30 gives 48 - 30 = 18, then 20 + 48 - 18 = 50; a gap of 60 gives 68, which spawns
        // smoke.
        dist = 48 - dist;
        dist = Mathf.Clamp(dist, 0, 48);

        // This overwrites moveSpeed every frame, so a value set in the Inspector has no lasting
        // effect.
        moveSpeed = sp + 48 - dist;

        if (moveSpeed > 60)
        {
            smokeTimer -= Time.deltaTime;

            if (smokeTimer < 0)
            {
                smokeTimer += Random.Range(.08f, .13f);
                Instantiate(abilityPrefabs.inst.kickSmoke, tools.RoundVector(truePos, transform.position.z + .5f), abilityPrefabs.inst.kickSmoke.transform.rotation);
            }

        }

        if (fgm.cutscene || manager.MenuOrCutscene() || loadingScreen.isLoading )
        {
            pd.running = false;
            // Vector2.zero serves as the "no waypoint" marker throughout.
            currentTarg = Vector2.zero;
            return;
        }

        if (manager.MenuOrCutscene()) { return; }
        
        repathTimer -= Time.deltaTime;
        Vector2 target = peacefulAvatar.inst.TruePos();
        if (overrideFollow != null) { target = overrideFollow.transform.position; }

        if (repathTimer <= 0)
        {
            repathTimer = .05f;
            currentPath = Pathfinder.GetStaticPath2D(truePos, target);
            if (currentPath == null) { currentTarg = Vector2.zero; }
            else
            {
                currentPath.Optimize(6);
                currentTarg = currentPath.NextPoint();
            }

        }

        // The follower halts within .5 of the path's end or within keepDistance of the target,
        // even when a waypoint remains.
        if ((currentPath != null && (truePos - currentPath.end).magnitude < .5f) || (truePos - target).magnitude < keepDistance) {//too close
            pd.running = false;
        }
        else if (currentTarg != Vector2.zero)
        {
            Vector2 newP = Vector2.MoveTowards(truePos, currentTarg, Time.deltaTime * moveSpeed);
            pd.running = true;

            
            // Each facing flag changes only when its axis actually moves, so purely vertical
            // motion keeps the last left/right facing.
            if (newP.x > truePos.x) { pd.facingLeft = false; }
            else if (newP.x < truePos.x) { pd.facingLeft =true; }

            if (newP.y > truePos.y) { pd.facingUp = true; }
            else if (newP.y < truePos.y) { pd.facingUp = false; }

            truePos = newP;

            // A waypoint counts as reached within one unit, then the next one is taken from the
            // path.
            if ((truePos - currentTarg).magnitude < 1)
            {
                if (currentPath == null) { currentTarg = Vector2.zero; pd.running = false; }
                else { currentTarg = currentPath.NextPoint(); }
            }
        }
        else
        {
            pd.running = false;
        }
    }

    private void LateUpdate()
    {
        transform.position = tools.RoundVector(truePos,0.01f*truePos.y);
    }

}
