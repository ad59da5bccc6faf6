using UnityEngine;

public class debug_showchargeformulae : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Shows the charge formula with each stat code swapped for its icon.
        GetComponent<TextMesh>().text = tools.InsertStatIcons("1 + %VIT + %VIT + %STR + %DEF + %SPD + %RNG");
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
