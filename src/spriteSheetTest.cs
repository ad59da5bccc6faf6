using UnityEngine;

public class spriteSheetTest : MonoBehaviour
{
	public Sprite[] sprites;

	public string location;

	private void Awake()
	{
		// Replaces whatever the inspector held with every sprite under the location path in
		// Resources.
		sprites = Resources.LoadAll<Sprite>(location);
	}
}
