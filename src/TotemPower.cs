using UnityEngine;

//These power functions can small portions of the AbbolController over time or gain access to enemies or other stuff to change fights

public class TotemPower : MonoBehaviour { //just does more stuff that can be attached to encounters
	/// <summary>
	/// Looked up by the prefab's file name in lowercase, not by this field.
	/// </summary>
	public string powerName; //the name of this power
	[TextArea(3,10)]
	public string description; //what it does! Displays in the unlock/equip menu
	public GameObject preEffect;
	public float preTime;
	/// <summary>
	/// Unlock price, taken from the caravan's blood, light and shadow counts in that order.
	/// </summary>
	public int redCost, goldCost, blueCost;
    public float radius=24f;
    public int usesPerBattle=1;

	private void Start(){
		
	}

	
	/// <summary>
	/// Returns null if no prefab exists under "Totem Powers/" with the lowercased name.
	/// </summary>
	public static TotemPower GetTotemPower(string name){
        GameObject g = Resources.Load<GameObject>("Totem Powers/"+name.ToLower());
        if(g==null){
            return null;
        }
        return g.GetComponent <TotemPower>();
	}


}
