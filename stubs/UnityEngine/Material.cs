// Stand-in for UnityEngine.Material: keeps the colours set on it by property name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader;
		// The renderer this material was copied for by Renderer.material, if any.
		internal Renderer m_Owner;

		internal Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		// A colour never set reads as the white that tints nothing.
		public Color GetColor(string name)
		{
			Color c;
			if (colors.TryGetValue(name, out c))
			{
				return c;
			}
			return Color.white;
		}
	}
}
