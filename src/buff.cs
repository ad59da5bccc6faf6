/*
 * Data-only component holding a buff's name, integer boon values for stats and weapon kinds, and a
 * display colour; it has no behaviour.
 */
using UnityEngine;

public class buff : MonoBehaviour {

	
	public string name;
	
	public int vitBoon;
	public int resBoon;
	
	public int spdBoon;
	public int wgtBoon;
	
	public int strBoon;
	
	public int swordBoon;
	public int axeBoon;
	public int spearBoon;
	public int hammerBoon;
	
	
	public Color boonColor;

}
