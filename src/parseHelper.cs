/*
 * Static helpers for reading command lines and setting values, with float parsing fixed to the
 * invariant culture.
 */
using UnityEngine;
using System;
using System.Globalization;

public class parseHelper
{
	/// <summary>
	/// Accepts only lines that start with a slash; one dash after it sets pref 1 and two dashes set
	/// pref 2. For /--volume:5 the offset is 3 and the colon is at 9, giving cmd volume, arg 5 and
	/// pref 2. Without a colon the rest of the line is the command; with one, both parts must be
	/// non-empty.
	/// </summary>
	public static bool ParseAction(string line, out string cmd, out string arg, out int pref)
	{
		cmd = string.Empty;
		arg = string.Empty;

		pref = 0; // not a preference (embedded in the text itself in this case)

		if (line == null || line.Length == 0 || line[0] != '/')
		{
			return false;
		}

		int offs = 1;
		if (line.Length > 1 && line[1] == '-')
		{
			offs = 2;
			pref = 1; // user preference
			if (line.Length > 2 && line[2] == '-')
			{
				offs = 3;
				pref = 2; // developer preference
			}
		}

		int idx = line.IndexOf(':');
		if (idx == -1)
		{
			arg = string.Empty;
			cmd = line.Substring(offs);
			return true;
		}
		cmd = line.Substring(offs, idx - offs);
		arg = line.Substring(idx + 1);

		if (cmd != null && arg != null && cmd.Length >= 1 && arg.Length >= 1)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Expects (x,y) with invariant-culture numbers. For (1.5,2) the comma is at 4 and the
	/// parenthesis at 6, giving 1.5 and 2. Text that does not start with a parenthesis yields zero.
	/// </summary>
	public static Vector2 parseVector2(string s)
    {
		if(s[0] != '(')
        {
			return Vector2.zero;
        }
		int comma = s.IndexOf(',');
		int parens = s.IndexOf(')');
		string first = s.Substring(1, comma - 1);
		string second = s.Substring(comma + 1, parens - (comma+1));
		return new Vector2(Convert.ToSingle(first, CultureInfo.InvariantCulture), Convert.ToSingle(second, CultureInfo.InvariantCulture));


    }
	public static float ParseFloat(string s)
    {
		return Convert.ToSingle(s, CultureInfo.InvariantCulture);
    }

	public static int ParseInt(string s)
    {
		return Convert.ToInt32(s); 
    }


	/// <summary>
	/// Matching ignores case, and any unrecognized word counts as false.
	/// </summary>
	public static bool ParseBool(string s)
	{
		switch (s.ToLower())
		{
			case "false":
			case "off":
			case "no":
				return false;
			case "true":
			case "on":
			case "yes":
				return true;
			default:
				return false;
		}
	}
}
