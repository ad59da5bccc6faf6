/*
 * Builds and queries a rectangular grid of Grid cells laid out from origin at res spacing. The
 * single instance is reachable through the static inst, which Awake sets. A map is made either all
 * open, or by probing 2D physics at each cell center against scanMask, where hits on openerMask
 * reopen a cell. World points map to cells by rounding their offset from origin, and lookups
 * return null outside width by height, so one of the Create methods must run before any lookup.
 */
using UnityEngine;


public class Gridmap : MonoBehaviour {
    public static Gridmap inst;
	public Grid[,] map;
	public Vector2 origin;
	public Vector2 res = new Vector2(16f, 16f);
	Vector2 testBound = new Vector2(8f, 8f);
	private int width;
	private int height;
	
	public bool scanWithPoints;
	public bool autoStart;
	public bool drawGrid;
	public bool createFromScan;
	public LayerMask scanMask;
    public LayerMask openerMask;
	public Vector2 scanOrigin;
	public float scanWidth;
	public float scanHeight;
	
	public int open;
	public int closed;
	
	/// <summary>
	/// True only after an instance has registered and a Create method has built map.
	/// </summary>
	public static bool Created(){
        if(inst == null){
            return false;
        }
		return inst.map != null;
	}
	
	public static void StaticCreateFromColliderTest(){
		inst.CreateFromColliderTest(inst.scanOrigin, inst.scanWidth, inst.scanHeight, inst.scanMask);
	}
	
	public void DoScan(){
		if(createFromScan){
		    CreateFromColliderTest(scanOrigin, scanWidth, scanHeight, scanMask);
		} else {
			CreateEmpty(scanOrigin, (int)(scanWidth/res.x), (int)(scanHeight/res.y));
		}
	}
	
	// Use this for initialization
	void Awake () {
        inst = this;
		// These override any inspector values and run before DoScan, so scans from then on use
		// 8-unit cells and an 11 by 11 probe box.
		testBound = new Vector2(11f, 11f);
		res = new Vector2(8f, 8f);
		if(autoStart){
			DoScan();
		}		
		// Outlines the map bounds in the Scene view for 10000 seconds; with autoStart off, width
		// and height are still zero here and the outline collapses to the origin.
		Debug.DrawLine(origin, origin + new Vector2(1, 0)*res.x*width, Color.cyan, 10000);
		Debug.DrawLine(origin + new Vector2(1, 0)*res.x*width + new Vector2(0, 1)*res.y*height, origin + new Vector2(1, 0)*res.x*width, Color.cyan, 10000);
		Debug.DrawLine(origin + new Vector2(1, 0)*res.x*width + new Vector2(0, 1)*res.y*height, origin + new Vector2(0, 1)*res.y*height, Color.cyan, 10000);
		Debug.DrawLine(origin, origin + new Vector2(0, 1)*res.y*height, Color.cyan, 10000);
	}
	
	public void AutoCreateEmpty(){
		CreateEmpty(scanOrigin, (int)(scanWidth/res.x), (int)(scanHeight/res.y));
	}
	public void AutoCreateColliderTest(){
		CreateFromColliderTest(scanOrigin, scanWidth, scanHeight, scanMask);
	}
	/// <summary>
	/// Takes cell counts directly; DoScan and AutoCreateEmpty truncate theirs, so a 90-unit
	/// scanWidth at res 8 gives 11 columns, all open.
	/// </summary>
	public void CreateEmpty(Vector2 Origin, int w, int h){
		width = w;
		height = h;
		origin = Origin;
		
		map = new Grid[width, height];
		for(int w2=0; w2<width; w2++){
			for(int h2=0; h2<height; h2++){
				map[w2,h2] = new Grid(new Coord2(w2, h2), false, origin + new Vector2(w2*res.x, h2*res.y));
			}
		}
	}
	public void CreateFromColliderTest(Vector2 Origin, float w, float h, LayerMask obstMask){
		// Unlike CreateEmpty, sizes round to the nearest cell, so 92 units at res 8 (11.5) gives
		// 12 columns.
		width = Mathf.RoundToInt(w/res.x);
		height = Mathf.RoundToInt(h/res.y);
		origin = Origin;

		map = new Grid[width, height];
		for(int w2=0; w2<width; w2++){
			for(int h2=0; h2<height; h2++){
				Vector2 v2 = origin + new Vector2(w2*res.x,h2*res.y);
				bool blocked;
				bool noDiag = false;
				if(scanWithPoints){
					// A zero-length raycast only reports a collider lying on the cell center point
					// itself.
					blocked = Physics2D.Raycast(v2, Vector2.one, 0, obstMask).collider != null;
				} else {
					// Otherwise the cell is blocked when any scanMask collider overlaps a
					// testBound box centered on it.
					blocked = (Physics2D.OverlapArea(v2-testBound/2, v2+testBound/2, obstMask) != null);
                    Collider2D col = Physics2D.OverlapArea(v2 - testBound / 2, v2 + testBound / 2, openerMask);
                    // An opener overlapping the cell overrides the block, forbids diagonal moves
                    // through it and moves the cell's center to the opener's position.
                    if (col != null)
                    {
                        blocked = false;
						noDiag = true;
                        v2 = col.transform.position;
                    }
				}
                // open and closed only accumulate; nothing here resets them between scans.
                if(blocked)
                {
                    closed++;
                }
				else
				{
					open++;
				}
				map[w2,h2] = new Grid(new Coord2(w2, h2), blocked, v2);
				map[w2,h2].noDiagonal = noDiag;
			}
		}
		// A testPath component on the same object is rebuilt against the new map.
		if(GetComponent<testPath>() != null){
			GetComponent<testPath>().MakePath();
		}
		if(drawGrid){
			DebugGrid();
		}
	}
	
	/// <summary>
	/// Rounding picks the nearest cell center: with origin (0,0) and res 8, the point (11,3) gives
	/// 1.375 and 0.375, so cell (1,0).
	/// </summary>
	public Coord2 ClosestCoord(Vector2 v){
		v -= origin;
		int w = Mathf.RoundToInt(v.x/res.x);
		int h = Mathf.RoundToInt(v.y/res.y);
		if(w>=0 && w < width && h >=0 && h < height){
			return new Coord2(w, h);
		}
		return null;
	}
	
	public Grid ClosestGrid(Vector2 v){
		v -= origin;
		int w = Mathf.RoundToInt(v.x/res.x);
		int h = Mathf.RoundToInt(v.y/res.y);
		
		if(w>=0 && w < width && h >=0 && h < height){
			return map[w, h];
		}
		return null;
	}
	
	/// <summary>
	/// Searches square rings of growing radius j around the nearest cell, rows before columns, and
	/// returns the first open cell; it returns null at radius 6 or when v lies off the map. E.g.
	/// with (4,4) blocked, radius 1 checks rows 3 and 5, then columns 3 and 5.
	/// </summary>
	public Grid ClosestGridNonBlock(Vector2 v, int j=0){		
		if(ClosestGrid(v) == null || j == 6){
			return null;
		}
		
		if(!ClosestGrid(v).blocked){

			return ClosestGrid(v);
		} else {
			Grid g = ClosestGrid(v);
			for (int i = g.x - j; i <= g.x + j; i++) {
					if(GetGrid(i,g.y-j) != null && !GetGrid(i,g.y-j).blocked){
						return GetGrid(i,g.y-j);
					}
					if(GetGrid(i,g.y+j) != null && !GetGrid(i,g.y+j).blocked){
						return GetGrid(i,g.y+j);
					}
			}
			for (int yy = g.y - j; yy <= g.y + j; yy++) {
					if(GetGrid(g.x-j,yy) != null && !GetGrid(g.x-j,yy).blocked){
						return GetGrid(g.x-j,yy);
					}
					if(GetGrid(g.x+j,yy) != null && !GetGrid(g.x+j,yy).blocked){
						return GetGrid(g.x+j,yy);
					}
			}
			return ClosestGridNonBlock(v, j+1);
				
		}
	}
	
	public Grid ClosestGridNonBlockOld(Vector2 v){
		if(ClosestGrid(v) == null){
			return null;
		}
		if(!ClosestGrid(v).blocked){
			return ClosestGrid(v);
		} else {
			// Pushes v one cell-diagonal length further from the blocked cell's center, then falls
			// back to the ring search from there.
			v += (v - ClosestGrid(v).center).normalized*res.magnitude;
			if(ClosestGrid(v) == null){
				return null;
			}
            Debug.Log((v - ClosestGrid(v).center).normalized * res.magnitude);
			if(!ClosestGrid(v).blocked){
				return ClosestGrid(v);
			} else {
				return ClosestGridNonBlock(v);
			}
		}
	}
	
	/// <summary>
	/// Falls back to scanning the whole map for the open cell with the smallest Manhattan distance;
	/// ties keep the first found in column-major order, and if every cell is blocked, (0,0) is
	/// returned.
	/// </summary>
	public Grid ClosestGridNonBlockStepTwo(Vector2 v){
		v -= origin;
		int w = Mathf.RoundToInt(v.x/res.x);
		int h = Mathf.RoundToInt(v.y/res.y);
		
		if(w>=0 && w < width && h >=0 && h < height){
			
			if(!map[w, h].blocked){
				return map[w, h];
			} else {
				
				int bestDis = 1000000;
				Coord2 bestPoint = new Coord2(0, 0);
				
				for(int a=0; a<width; a++){
					for(int b=0; b<height; b++){
						if(!map[a, b].blocked && Mathf.Abs(w-a) + Mathf.Abs(h-b) < bestDis){
							bestDis = Mathf.Abs(w-a) + Mathf.Abs(h-b);
							bestPoint.x = a;
							bestPoint.y = b;
						}
					}
				}
				
				return GetGridFromCoord(bestPoint);
			}
		}
		Debug.Log("here");
		return null;
	}
	public Grid GetGrid(int x, int y){
		if(x >= 0 && y >= 0 && x < width && y < height){
			return map[x,y];
		} else {
			return null;
		}
	}
	
	public Grid GetGridFromCoord(Coord2 cor){
		int w = cor.x;
		int h = cor.y;
		if(w>=0 && w < width && h >=0 && h < height){
			return map[w, h];
		}
		return null;
	}
	
	public int Width(){
		return width;
	}
	
	public int Height(){
		return height;
	}
	
	public Vector2 CoordToVector(Coord2 c){
		return origin + new Vector2(c.x*res.x, c.y*res.y);
	}
	
	public static Gridmap GetGridMap(){
		return inst;
	}
	
	/// <summary>
	/// Draws one diagonal per cell, green if open and red if blocked, at lattice positions rather
	/// than stored centers.
	/// </summary>
	public void DebugGrid(){
		for(int w2=0; w2<width; w2++){
			for(int h2=0; h2<height; h2++){
				Grid g = map[w2,h2];
				Vector2 point = CoordToVector(g.position);
				Color col = Color.green;
				if(g.blocked){
					col = Color.red;
				}
				Vector2 pointA = point - new Vector2(res.x/2, res.y/2);
				Vector2 pointB = point + new Vector2(res.x/2, res.y/2);
				Debug.DrawLine(pointA, pointB, col, 10000f);
			}
		}
	}
	
}
