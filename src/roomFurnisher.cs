/*
 * Spawns furniture prefabs on a grid and parents them under this object, which Awake sets as inst.
 * FurnishRoom fills every cell with a crate, and FurnishStorage places one front barrel in a
 * random cell.
 */
using UnityEngine;

public class roomFurnisher : MonoBehaviour {

	public GameObject horTorch;
	public GameObject verTorch;
	
	public GameObject frontBarrel3;
	public GameObject frontBarrel10;
	public GameObject crate;
	public GameObject frontCrate4;
	
	public GameObject sideBarrel3;
	public GameObject sideBarrel10;
	public GameObject table;
	
	public static roomFurnisher inst;
	
	void Awake()
	{
		inst = this;
	}

	void Start () 
	{
	
	}
	
	public void DoorTorches(Vector2 doorLoc, bool horizontal)
	{
		GameObject go = horTorch;
		
		if(!horizontal)
		{
			go = verTorch;
		}
		
		if(horizontal)
		{
			
		}
	}
	
	public void FurnishRoom(Vector2 origin, bool[] blocked, int width, int height, float widthRes, float heightRes)
	{	
		GameObject go;
		
		Vector2 loc = origin;
		int start = 0;
		
		// blocked[2] drops the first column; e.g. width 3, height 2 and spacing 16 put crates at x
		// offsets 16 and 32 and y offsets 0 and 16.
		if(blocked[2])
		{
			start = 1;
		}
		
		// In this case, 0 is left, 1 is right, 2 is top, 3 is bottom;
		for(int dx = start; dx < width; dx++)
		{
			for(int dy = 0; dy < height; dy++)
			{	
				loc = new Vector2(dx * widthRes, dy * heightRes);
				go = Object.Instantiate(crate) as GameObject;
				go.transform.position = tools.RoundVector(origin + loc, 0f);
				go.transform.parent = this.transform;
			}
		}
	}
	
	public void FurnishStorage(Vector2 origin, bool[] blocked, int width, int height, float widthRes, float heightRes)
	{	
		GameObject go;
		
		// Integer Random.Range excludes its max, so fx runs from 0 to width - 2 and never reaches
		// the last column; width 1 gives 0.
		int fx = Random.Range(0, width - 1);
		int fy = Random.Range(0, height - 1);
		int rotSign = 0;
		
		go = Object.Instantiate(frontBarrel3) as GameObject;
		go.transform.position = tools.RoundVector(origin + new Vector2(fx * widthRes, fy * heightRes), 0f);
		go.transform.parent = this.transform;
		
		go.transform.parent = this.transform;
	}
}
