/*
 * Wraps input so that mouse-button queries accept joystick A and B first, then a SuperfastPlayer
 * override, then the real mouse. LateUpdate keeps the static mousePosition in step from the same
 * sources. In joystick mode it steers the cursor with the left stick and pulls it toward the
 * nearest menuButton. Finally it clamps the cursor to the screen.
 */
using UnityEngine;

public class FInput : MonoBehaviour
{
    public static Vector3 mousePosition;

    public static bool GetMouseButtonDown(int i)
    {
        // Button 0 also answers to Joy A and button 1 to Joy B; a joystick press wins over the
        // override and the mouse.
        if(i == 0 && Input.GetButtonDown("Joy A"))
        {
            return true;
        }
        if(i == 1 && Input.GetButtonDown("Joy B"))
        {
            return true;
        }

        if(SuperfastPlayer.OverrideMouse())
        {
            return SuperfastPlayer.ClickDown(i);
        }
        return Input.GetMouseButtonDown(i);
    }

    public static bool GetMouseButton(int i)
    {
        if (i == 0 && Input.GetButton("Joy A"))
        {
            return true;
        }
        if (i == 1 && Input.GetButton("Joy B"))
        {
            return true;
        }

        if (SuperfastPlayer.OverrideMouse())
        {
            return SuperfastPlayer.Click(i);
        }
        return Input.GetMouseButton(i);
    }

    public static bool GetMouseButtonUp(int i)
    {
        if (i == 0 && Input.GetButtonUp("Joy A"))
        {
            return true;
        }
        if (i == 1 && Input.GetButtonUp("Joy B"))
        {
            return true;
        }

        if (SuperfastPlayer.OverrideMouse())
        {
            return SuperfastPlayer.ClickUp(i);
        }
        return Input.GetMouseButtonUp(i);
    }

	/// <summary>
	/// True during battle while the selected unit is aiming a power or dragging, which turns off
	/// the button snap below.
	/// </summary>
	private bool NotAGoodTimeToSnap()
	{
		bool battling = manager.inst != null && player.inst != null;
		if(battling && player.inst.selected != null)
		{
			if(player.inst.selected.aimingPower != null || player.inst.selected.dragging)
			{
				return true;
			}
		}
		return false;
	}

    void LateUpdate()
    {
        if(JoystickSupport.ACTIVE)
        {
            if(systemMenu.CursorVisible())
            {
                Vector3 mouseMove = new Vector3(Input.GetAxis("Joy L Horizontal"), Input.GetAxis("Joy L Vertical"), 0);
                // Dead zone of 0.2. Movement is per frame, e.g. full tilt on a 1920-wide screen
                // with sensitivity 1 moves 19.2 pixels.
                if(mouseMove.magnitude > 0.2f)
                {
                    mousePosition += mouseMove * (Screen.width / 100f) * 1 * JoystickSupport.StickSensitivity();
                }

				if(!NotAGoodTimeToSnap() && PlayerPrefs.GetInt("Joystick_SnapToButtons", 1) == 1)
				{
					float dist = 0;
					menuButton closest = menuButton.ClosestButton(mousePosition, out dist);
					// Pull radius, e.g. 80 pixels on a 1920-wide screen; the cursor is pulled when
					// it is within this radius or over the button's collider.
					float maxPullDist = Screen.width / 24f;
					if(closest != null)
					{
						bool center = closest.Collider().OverlapPoint(closest.Cam().ScreenToWorldPoint(mousePosition));
						if(dist < maxPullDist || center)
						{
							// Pull strength falls as the stick is pushed: 1.2 when idle, about 0.2
							// at full tilt, never below 0.
							float weight = 1.2f - mouseMove.magnitude;
							if(weight < 0)
							{
								weight = 0;
							}
							Vector2 mp = mousePosition;
							Vector2 point = closest.ScreenPosition();
							if((point - mp).magnitude > maxPullDist)
							{
								point = mp + (point - mp).normalized * maxPullDist;
							}
							mp = Vector2.Lerp(mp, point, 8f * weight * Time.deltaTime);
							mousePosition = new Vector3(mp.x, mp.y, mousePosition.z);
						}
					}
				}
            }
        }
        else if(SuperfastPlayer.OverrideMouse())
        {
            mousePosition = SuperfastPlayer.inst.mousePosition;
        }
        else
        {
            SetMousePosition();
        }

        mousePosition = new Vector3(Mathf.Clamp(mousePosition.x, 0, Screen.width), Mathf.Clamp(mousePosition.y, 0, Screen.height), mousePosition.z);
    }

	void Update()
	{
		
	}

    /// <summary>
    /// Does nothing while joystick mode is active, so the stick-driven position is kept.
    /// </summary>
    public static void SetMousePosition()
    {
        if (!JoystickSupport.ACTIVE)
        {
            mousePosition = Input.mousePosition;
        }
    }
}
