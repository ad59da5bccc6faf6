/*
 * Shows how many allies are chosen in the parent partyMenu against the allowed number, refreshed
 * every frame.
 */
using UnityEngine;

public class preparations_alliesSelected : MonoBehaviour
{
	private void Start()
	{
		this.pm = base.transform.parent.GetComponent<partyMenu>();
		this.tm = base.GetComponent<TextMesh>();
	}

	private void Update()
	{
		this.tm.text = this.pm.GetNumChosen().ToString() + " / " + spawnAllies.inst.NumAlliesAllowed() + " ALLIES DRAFTED";
	}

	private partyMenu pm;

	private TextMesh tm;
}
