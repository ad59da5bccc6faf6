/*
 * A string-to-string table in two parallel arrays of 1000 slots, searched linearly; Add overwrites
 * an existing key, and a 1001st distinct key runs past the arrays.
 */
using UnityEngine;

[System.Serializable]
public class myTable {
	public string[] keys;
	public string[] values;
	public int num;
	
	public myTable(){
		keys = new string[1000];
		values = new string[1000];
	}
	
	public int GetLength(){
		return num;
	}
	
	public void Add(string key, string value){
		for(int i=0; i<num; i++){
			if(keys[i] == key){
				values[i] = value;
				return;
			}
		}
		keys[num] = key;
		values[num] = value;
		num++;
	}
	
	public string Get(string key){
		for(int i=0; i<num; i++){
			if(keys[i] == key){
				return values[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// A key stored with a null value reads as absent.
	/// </summary>
	public bool Contains(string key){
		if(Get(key) == null){
			return false;
		} else {
			return true;
		}
	}
}
