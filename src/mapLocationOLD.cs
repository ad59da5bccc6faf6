/*
 * Defines an empty loader component and a location marker that names itself by type, changes
 * sprite when placed on forest, and can replace itself with a prefab. OnTriggerEnter2D and
 * Randomize both treat type 0 as castle and 1 as town. CreateType instead maps 0 to town, 1 to
 * forest and 2 to castle.
 */
using UnityEngine;

public class mapLocationOLDLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}


public class mapLocationOLD : MonoBehaviour {

    public string locationName;
    public mapLocationOLD parent;
    public int type;
    public GameObject castle;
    public GameObject forest;
    public GameObject town;
    public int seed;
    public bool inForest;
    public bool gen = true;

    

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag == "forest")
        {
            // Only types 0 and 1 get a forest sprite; other types just record the flag.
            inForest = true;
            if (type == 0)
            {

                GetComponent<SpriteRenderer>().sprite = mapSprites.GetCastle(3);
            }
            else if (type == 1)
            {
                GetComponent<SpriteRenderer>().sprite = mapSprites.GetTown(1);
            }
        }
    }
    
    
    public void Randomize(int locSeed) {
        seed = locSeed;
        // Type 2 always gets "CAMPSITE"; any other type keeps its current name.
        switch (type) {
            case 0:
                locationName = locationNames.GetRandomCastleName(seed);
                break;
            case 1:
                locationName = locationNames.GetRandomTownName(seed);
                break;
            case 2:
                locationName = "CAMPSITE";
                break;
        }
    }

    public void CreateType(int i) {
        switch (i) {
            case 0:
                GameObject g = Instantiate<GameObject>(town);
                g.transform.position = transform.position;
                break;
            case 1:
                g = Instantiate<GameObject>(forest);
                g.transform.position = transform.position;
                break;
            case 2:
                g = Instantiate<GameObject>(castle);
                g.transform.position = transform.position;
                break;
        }
        // The marker is destroyed for every i, including values that have no prefab.
        Destroy(gameObject);

       
    }
}
