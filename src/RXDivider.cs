/*
 * Property attribute holding header and subtitle fields, built from zero, one or two strings.
 */
using UnityEngine;

public class RXDivider : PropertyAttribute
{
	public string header, subtitle;

	public RXDivider(string header, string subtitle)
	{
	}

	public RXDivider(string header)
	{
	}

	public RXDivider()
	{
	}
}
