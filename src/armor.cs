/*
 * Equipment item that adds integer defense and type fields.
 */
using UnityEngine;

public class armor : equipment {
	public int defense;
    public int type;
	
}
