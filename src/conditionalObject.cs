/*
 * Keeps this object active only while saveCondition.CheckConditions passes for conditions with
 * onlyMustMeetOne. The check runs at Start and on every enable, so the object can switch itself
 * back off.
 */
using UnityEngine;

public class conditionalObject : MonoBehaviour {

    public saveCondition[] conditions;

    public bool onlyMustMeetOne;

    void Start () {
		gameObject.SetActive(saveCondition.CheckConditions(conditions,onlyMustMeetOne));
	}

    private void OnEnable() {
        gameObject.SetActive(saveCondition.CheckConditions(conditions, onlyMustMeetOne));
    }
}
