// Stand-in for UnityEngine.UI.InputField: holds the typed text; a change raises onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		[System.Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		string current = "";

		public OnChangeEvent onValueChanged = new OnChangeEvent();

		public string text
		{
			get { return current; }
			set
			{
				string v = value ?? "";
				if (v == current)
				{
					return;
				}
				current = v;
				onValueChanged.Invoke(current);
			}
		}
	}
}
