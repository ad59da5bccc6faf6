/*
 * Unless its parent has a totalUI, disables itself; otherwise records the caravan's defeat, clears
 * the battle reward, then stays at z 100 and detaches once defeatObject is active.
 */
using UnityEngine;

public class defeat : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		if (base.transform.parent.GetComponent<totalUI>() == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		fgm.GetCaravan().Defeat();
		fgm.ClearBattleReward();
		defeat.inst = this;
	}

	private void OnEnable()
	{
	}

	private void LateUpdate()
	{
		base.transform.position = new Vector3(0f, 0f, 100f);
		if (this.defeatObject.activeSelf)
		{
			base.transform.parent = null;
		}
	}

	public static defeat inst;

	public GameObject defeatObject;
}
