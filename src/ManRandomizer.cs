/*
 * Seeds Unity's shared random generator with this object's instance ID, then gives each manRef on
 * this object or its children a random hair type, hair color and skin color from the three arrays.
 */
using UnityEngine;

public class ManRandomizer : MonoBehaviour {
    public Color[] hairColors;
    public int[] hairTypes;
    public Color[] skinColors;
    public int seed;

	// Use this for initialization
	void Awake () {
        seed = gameObject.GetInstanceID();
        Random.seed = seed;

        manRef[] rs = GetComponentsInChildren<manRef>();


        foreach (var r in rs)
        {
            r.hairType = hairTypes[Random.Range(0, hairTypes.Length)];
            r.hairColor = hairColors[Random.Range(0, hairColors.Length)];
            r.skinColor = skinColors[Random.Range(0, skinColors.Length)];
        }
    }
	
	void Start () {
	    
	}

	// Update is called once per frame
	void Update () {
	    
	}
}
