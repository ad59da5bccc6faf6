/*
 * Static pause flag any code can read, false until set.
 */
using UnityEngine;

public class actionPauser : MonoBehaviour
{
	public static bool paused = false;
}
