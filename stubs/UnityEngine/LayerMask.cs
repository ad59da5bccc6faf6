// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask; layer names come from ProjectSettings/Layers.txt beside the build output (one name per line at its index).
using System;
using System.IO;

namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		static string[] s_LayerNames;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		static string[] LayerNames()
		{
			if (s_LayerNames == null)
			{
				string[] names = new string[32];
				// Layer names come only from this file, and a missing file throws
				// FileNotFoundException on the first lookup. Unity always knows its built-in layer
				// names.
				string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt"));
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = i < lines.Length ? lines[i].Trim() : string.Empty;
				}
				s_LayerNames = names;
			}
			return s_LayerNames;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer > 31)
			{
				return string.Empty;
			}
			return LayerNames()[layer];
		}

		public static int NameToLayer(string layerName)
		{
			string[] names = LayerNames();
			for (int i = 0; i < names.Length; i++)
			{
				if (names[i].Length > 0 && names[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
