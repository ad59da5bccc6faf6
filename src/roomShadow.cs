/*
 * Covers a room with shadow tiles that fade in when nothing is inside and fade out when a unit or
 * the mouse is. The flags are static arrays indexed by roomID and shared by every roomShadow, so
 * all objects with the same ID light up together. Update fades toward the current flag and marks
 * the room for a fresh check. LateUpdate clears the flag once per frame, then sets it again if a
 * unit collider overlaps the tl to br rectangle or the mouse lies inside it.
 */
using UnityEngine;

public class roomShadow : MonoBehaviour {

	public static bool[] unitsWithin;
	public static bool[] firstCheck;
	
	public int roomID;
	public LayerMask unitMask;
	
	public bool darken;
	
	public bool[] closed;
	public int width;
	public int height;
	
	public Sprite full;
	public Sprite top;
	public Sprite left;
	public Sprite right;
	public Sprite topLeft;
	public Sprite topRight;
	
	private SpriteRenderer[] all;
	public Color shadow = Color.black;
	public float a = 0.5f;
	private float prevA = 2f;
	
	private float fadeSpeed = 3f;
	
	public Vector2 tl, br;

	void Awake () 
	{
		if(unitsWithin == null || unitsWithin.Length == 0)
		{
			// Room IDs must be below 100.
			unitsWithin = new bool[100];
			firstCheck = new bool[100];
		}
	}

	void Start () 
	{
		this.prevA = this.a;
		
		// Space for width*height*2 renderers covers the up to (width+1)*height tiles placed below
		// when width is at least 1.
		all = new SpriteRenderer[width * height * 2];
		
		int q = 0;

		for(int dx = 0; dx <= width; dx++)
		{
			for(int dy = 0; dy < height; dy++)
			{
				Sprite spr = this.full;
				
				if(dy == height - 1 && closed[1])
				{
					if(dx == 0 && closed[2])
					{
						spr = this.topLeft;
					}
					else if(dx == width && closed[0])
					{
						spr = this.topRight;
					}
					else
					{
						spr = this.top;
					}
				}
				else if(dx == 0 && closed[2])
				{
					spr = this.left;
				}
				else if(dx == width && closed[0])
				{
					spr = this.right;
				}

				// The extra right column at dx == width is tiled only when the right side is
				// closed.
				if(dx != width || closed[0] || (dx == 0 && dy == 0))
				{
					this.all[q] = spriteRef.GetSpriteObject("spriteObject").GetComponent< SpriteRenderer >();
					Vector3 insideLoc = this.transform.position + new Vector3(18 * dx, 32 * dy);
					// Z rises with y, so higher tiles sit further back.
					all[q].transform.position = new Vector3(insideLoc.x, insideLoc.y, 0.01f * insideLoc.y - 0.38f);
					this.all[q].color = this.shadow;
					this.all[q].sprite = spr;
					this.all[q].transform.parent = this.transform;
					q++;
				}
			}
		}

		
		// e.g. width 3 and height 2 at the origin give tl (2, 18) and br (52, -42).
		this.tl = this.transform.position + new Vector3(2, (this.height - 1) * 32 -  14, 0);
		this.br = this.transform.position + new Vector3((this.width - 1) * 18 + 16, -42, 0);
		
		Debug.DrawLine(tl, br, Color.white, 10000f);
 	}
	
	void Update()
	{
		this.darken = !unitsWithin[this.roomID];
		
		if(this.darken)
		{
			a += unit.dt() * fadeSpeed;
			if(a > 1f)
			{
				this.a = 1f;
			}
			
			ColorizeAll();
		}
		else if(!this.darken)
		{
			a -= unit.dt() * fadeSpeed;
			if(a < 0f)
			{
				this.a = 0f;
			}
			
			ColorizeAll();
		}
		
		firstCheck[this.roomID] = true;
	}
	
	void LateUpdate()
	{
		if(firstCheck[this.roomID])
		{
			// The first LateUpdate after an Update resets the shared flag; later objects with the
			// same ID can only set it back to true.
			unitsWithin[this.roomID] = false;
			firstCheck[this.roomID] = false;
		}
		
		if(!unitsWithin[this.roomID])
		{
			if((Physics2D.OverlapArea(tl, br, unitMask)) != null)
			{
				unitsWithin[this.roomID] = true;
			}
			
			Vector2 mouse = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
			if(mouse.x > tl.x && mouse.x < br.x && mouse.y > br.y && mouse.y < tl.y)
			{
				unitsWithin[this.roomID] = true;
			}
		}		
	}
	
	
	void ColorizeAll()
	{
		Color newShadow = new Color(this.shadow.r, this.shadow.g, this.shadow.b, a * this.shadow.a);
		
		for(int i = 0; i < this.all.Length; i++)
		{
			if(this.all[i] != null) 
			{
				
				// All tiles receive the same color together, so once one matches, the rest do too.
				if(all[i].color.a == newShadow.a)
				{
					break;
				}
				
				all[i].color = newShadow;
			}
			

		}
	}
}
