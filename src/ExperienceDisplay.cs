/*
 * Positions a masked bar by linear interpolation between barAtZero and barAtFull, optionally
 * rounding it with tools.RoundVector while keeping z. The int overload derives the fraction from
 * exp. It also writes a count label and, for experience bars, the hover text.
 */
using UnityEngine;

public class ExperienceDisplay : MonoBehaviour
{
	[Header("The masked bar object, where it should be at full/zero")]
	public GameObject barUnderObject;
	public Vector3 barAtZero;
	public Vector3 barAtFull;

	public bool snap;
	public bool isExperience = true;

	public TextMesh text;

	public void Set(float portion)
	{
		float f = portion;
		Vector3 newPos = barAtZero + (barAtFull - barAtZero) * f;
		if(snap)
		{
			barUnderObject.transform.localPosition = tools.RoundVector(newPos, newPos.z);
		}
		else
		{
			barUnderObject.transform.localPosition = newPos;
		}
	}

	public void Set(int exp, int toNextLevel)
	{
		// E.g. exp 30 of 120 gives 0.25, placing the bar a quarter of the way from barAtZero to
		// barAtFull.
		float f = (float)exp / (float)toNextLevel;
		Vector3 newPos = barAtZero + (barAtFull - barAtZero) * f;
		if(snap)
		{
			barUnderObject.transform.localPosition = tools.RoundVector(newPos, newPos.z);
		}
		else
		{
			barUnderObject.transform.localPosition = newPos;
		}

		if(text != null)
		{
			text.text = exp.ToString() + "/" + toNextLevel.ToString();
		}

		menuMouseOver mmo = GetComponent<menuMouseOver>();
		if(mmo != null && isExperience)
		{
			mmo.defaultText = "Experience (" + exp.ToString() + "/" + toNextLevel.ToString() + ")";
		}
	}

}
