/*
 * Base for scripted actions: subclasses override Do, which starts as a coroutine on enable when
 * doOnEnable is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class doRoutine : MonoBehaviour {

	public bool doOnEnable;

	void OnEnable(){
		if(doOnEnable){
			StartCoroutine(Do());
		}
	}

	public virtual IEnumerator Do(){
		yield return 1;
	}
	
}
