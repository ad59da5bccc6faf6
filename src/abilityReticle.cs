/*
 * Places an aiming reticle and a trail of dots running from its parent toward it. DoUpdate moves
 * the reticle to desiredPosition, stopping at the first obstacle, and scrolls the dots outward.
 * LateUpdate places an optional second marker at a fixed range along the same line. Unused dots
 * are parked far off-screen at def rather than disabled.
 */
using UnityEngine;

public class abilityReticle : MonoBehaviour
{
	public GameObject dotObject;

	private GameObject[] dots;

	public int numDots = 50;

	public float dotDist = 10f;

	public float dotScale = 1f;

	public float secondRange = -1f;

	public Vector2 parentDisp;

	private Vector2 origin = Vector2.zero;

	private Vector2 def = new Vector2(-10000f, 0f);

	public float mainRange = -1f;

	private float t;

	public MonoBehaviour parent;

	public bool blockedByObstacles = true;

	public bool blockedByObstFireable = true;

	public Vector2 desiredPosition = Vector2.zero;

	public SpriteRenderer secondReticle;

	public float speed = 50f;

	public float dotHeight = -75f;

	public float dotAlpha = 0.7f;

	public bool ricochet;

	private void Start()
	{
		parentDisp = Vector2.zero;
		// The pool size is fixed here from numDots.
		dots = new GameObject[numDots];
		for (int i = 0; i < numDots; i++)
		{
			dots[i] = Object.Instantiate(dotObject);
			dots[i].transform.position = def;
			dots[i].transform.parent = base.transform;
			dots[i].GetComponent<BlipPointer>().explicitDirection = true;
		}
	}

	private void Update()
	{
		if (parent != null && parent.gameObject.activeSelf)
		{
			DoUpdate();
		}
		else
		{
			EraseDots();
		}
	}

	private void DoUpdate()
	{
		if (parent != null)
		{
			base.transform.right = (Vector2)(base.transform.position - parent.transform.position);
		}
		// A zero desiredPosition leaves the reticle where it is; otherwise a linecast from the
		// parent stops it at the wall hit point, using fullObstMask when blockedByObstFireable is
		// set.
		if (desiredPosition != Vector2.zero)
		{
			if (blockedByObstacles)
			{
				LayerMask layerMask = abilityPrefabs.inst.justObstMask;
				if (blockedByObstFireable)
				{
					layerMask = abilityPrefabs.inst.fullObstMask;
				}
				RaycastHit2D wallHit = Physics2D.Linecast(parent.transform.position, desiredPosition, layerMask);
				if (wallHit.collider == null)
				{
					base.transform.position = desiredPosition;
				}
				else
				{
					base.transform.position = wallHit.point;
				}
			}
			else
			{
				base.transform.position = desiredPosition;
			}
		}
		// t scrolls the dots: with speed 50 and dotDist 10, a step of 0.1 moves t from 8 to 13,
		// which wraps to 3.
		t += unit.dt() * speed;
		if (t > dotDist)
		{
			t -= dotDist;
		}
		if (parent != null)
		{
			Vector2 dotPos = Vector2.MoveTowards((Vector2)parent.transform.position + parentDisp, base.transform.position, t);
			int dotsPlaced = 0;
			// The first dot lands t plus dotDist from the start; placing stops within 15 units of
			// the reticle or when the pool runs out.
			while ((dotPos - (Vector2)base.transform.position).magnitude > 15f && dotsPlaced < dots.Length)
			{
				dotPos = Vector2.MoveTowards(dotPos, base.transform.position, dotDist);
				dots[dotsPlaced].transform.position = new Vector3(dotPos.x, dotPos.y, dotHeight);
				dots[dotsPlaced].GetComponent<BlipPointer>().direction = (Vector2)base.transform.position - (Vector2)parent.transform.position;
				float fade = ((Vector2)dots[dotsPlaced].transform.position - (Vector2)parent.transform.position).magnitude;
				float fromReticle = ((Vector2)dots[dotsPlaced].transform.position - (Vector2)base.transform.position).magnitude;
				if (fromReticle < fade)
				{
					fade = fromReticle;
				}
				// Alpha is the nearer distance to either end divided by 6, capped at 1, times
				// dotAlpha; 3 units from the parent gives 0.5 times 0.7, which is 0.35, so dots
				// fade near both ends.
				fade /= 6f;
				if (fade > 1f)
				{
					fade = 1f;
				}
				tools.SetAlpha(dots[dotsPlaced].GetComponent<SpriteRenderer>(), fade * dotAlpha);
				dotsPlaced++;
			}
			for (int i = dotsPlaced; i < numDots; i++)
			{
				dots[i].transform.position = def;
			}
		}
		else
		{
			for (int j = 0; j < numDots; j++)
			{
				dots[j].transform.position = def;
			}
		}
	}

	private void LateUpdate()
	{
		// A secondRange of -1 turns the marker off; otherwise it sits secondRange units from the
		// parent along the aim line, rounded by tools.RoundVector, and faces the same way as the
		// reticle.
		if (secondRange != -1f && parent != null)
		{
			secondReticle.enabled = true;
			Vector2 aim = (Vector2)base.transform.position - (Vector2)parent.transform.position;
			secondReticle.transform.position = tools.RoundVector((Vector2)parent.transform.position + aim.normalized * secondRange, base.transform.position.z);
			secondReticle.transform.right = base.transform.right;
		}
		else
		{
			secondReticle.enabled = false;
		}
	}

	private void EraseDots()
	{
		for (int i = 0; i < numDots; i++)
		{
			dots[i].transform.position = def;
		}
	}
}
