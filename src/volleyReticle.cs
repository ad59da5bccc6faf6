/*
 * Fans extra aim reticles out on both sides of the main abilityReticle. Start spawns
 * numExtraShotsInEitherDirection pairs of child reticles. Each LateUpdate places them at evenly
 * spaced angles around the direction from the shared parent to this reticle, stopping each at the
 * first obstacle within mainRange.
 */
using UnityEngine;

public class volleyReticle : MonoBehaviour
{
    public int numExtraShotsInEitherDirection;

    private int nesied;

    public float fullAngle = 30;

    private abilityReticle self;

    public abilityReticle[] children;
    void Start()
    {
        // The count is copied once, so later inspector changes do not resize children.
        nesied = numExtraShotsInEitherDirection;
        self = GetComponent<abilityReticle>();
        children = new abilityReticle[nesied*2];
        for(int i =0; i < children.Length; i++)
        {
            children[i] = GameObject.Instantiate(abilityPrefabs.inst.dotsToReticle).GetComponent<abilityReticle>();
            children[i].parent = self.parent;
            children[i].transform.parent = transform;
        }
    }

    void LateUpdate()
    {
        if(self == null)
        {
            return;
        }

        float angle = fullAngle / 2;
        // Angle step between shots. For example, fullAngle 30 with 3 per side gives 5 degrees, so
        // the shots sit at 5, 10 and 15 each way.
        angle = angle / nesied;

        int half = nesied;
        float angleIndex = 0;
        for(int i =0; i < nesied; i++)
        {
            
            angleIndex += angle;
            // Index j fills the first half from half-1 down to 0 with Rotate(angleIndex), and k
            // fills the second half from half upward with the mirrored 360 - angleIndex.
            int j = half - i - 1;

            Vector2 dir = (Vector2)transform.position - (Vector2)self.parent.transform.position;
            float mag = dir.magnitude;
            Vector2 end = dir.Rotate(angleIndex);

            // The ray starts at the parent and follows the rotated direction, limited to mainRange
            // and the obstacle mask. On a hit the reticle sits at the hit point; otherwise it sits
            // at full range.
            RaycastHit2D hit = Physics2D.Raycast(self.parent.transform.position, end.normalized * self.mainRange, self.mainRange, abilityPrefabs.inst.justObstMask);
            if (hit.collider != null)
            {
                children[j].transform.position = hit.point;
            }
            else
            {
                children[j].transform.position = (Vector2)self.parent.transform.position + end.normalized * self.mainRange;
            }

            //opposiute

            int k = half + i;
            Vector2 dirb = (Vector2)transform.position - (Vector2)self.parent.transform.position;
            float magb = dirb.magnitude;
            Vector2 endb = dirb.Rotate(360 - angleIndex);

            RaycastHit2D hitb = Physics2D.Raycast(self.parent.transform.position, endb.normalized * self.mainRange, self.mainRange, abilityPrefabs.inst.justObstMask);
            if(hitb.collider != null)
            {
                children[k].transform.position = hitb.point;
            }
            else
            {
                children[k].transform.position = (Vector2)self.parent.transform.position + endb.normalized * self.mainRange;
            }
        }
    }
}
