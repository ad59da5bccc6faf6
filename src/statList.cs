using UnityEngine;

public class statList : MonoBehaviour
{
	public man current;

	public TextMesh vit;

	public TextMesh str;

	public TextMesh def;

	public TextMesh spd;

	public TextMesh rng;

	private man prev;

	private void Update()
	{
		// The texts are rebuilt only when another man is assigned, so stat changes on the same man
		// are not shown.
		if (prev != current && current != null)
		{
			StatUpdate();
			prev = current;
		}
	}

	private void StatUpdate()
	{
		vit.text = current.vitality.ToString();
		str.text = current.strength.ToString();
		def.text = current.defense.ToString();
		spd.text = current.speed.ToString();
		rng.text = current.range.ToString();
	}
}
