/*
 * Base component exposing empty virtual Trigger and Cancel hooks for subclasses.
 */
using UnityEngine;

public class triggerable : MonoBehaviour {

	public virtual void Trigger() {

	}

	public virtual void Cancel() {

	}
}
