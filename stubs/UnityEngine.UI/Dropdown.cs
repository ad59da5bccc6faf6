// Stand-in for UnityEngine.UI.Dropdown: holds its options and the chosen one; choosing shows it in the caption and raises onValueChanged.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : MonoBehaviour
	{
		[System.Serializable]
		public class OptionData
		{
			public string text;
			public Sprite image;

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		[System.Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		int chosen;
		bool expanded;

		public List<OptionData> options = new List<OptionData>();
		public Text captionText;
		public DropdownEvent onValueChanged = new DropdownEvent();

		// Kept within the options; a change shows the option in the caption and raises onValueChanged.
		public int value
		{
			get { return chosen; }
			set
			{
				if (value == chosen || options.Count == 0)
				{
					return;
				}
				chosen = Mathf.Clamp(value, 0, options.Count - 1);
				RefreshShownValue();
				onValueChanged.Invoke(chosen);
			}
		}

		public void RefreshShownValue()
		{
			if (captionText != null)
			{
				captionText.text = chosen >= 0 && chosen < options.Count ? options[chosen].text ?? "" : "";
			}
		}

		// Opens the list of options.
		public void Show()
		{
			expanded = true;
		}

		// Closes the list of options.
		public void Hide()
		{
			expanded = false;
		}
	}
}
