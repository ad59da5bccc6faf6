/*
 * Tracks whether a gamepad is in use and maps gamepad input to battle controls. ACTIVE turns on
 * when any listed joystick button is pressed, and off when a key is pressed that is none of them.
 * The stick readers return zero while it is off. In battle with a selected unit, Update turns a
 * fresh d-pad push or an X or Y press into aiming one of four powers, with RT choosing the
 * alternate pair. Pressing the power already aimed switches its firing mode instead. B cancels
 * aiming, and Start presses the phase button in state 0.
 */
using UnityEngine;

public class JoystickSupport : MonoBehaviour
{
    public static bool AVAILABLE = true;
    public static bool ACTIVE = false; //if joystick buttons are pressed
    private static string[] buttonStrings = { "Joy A", "Joy B", "Joy X", "Joy Y", "Joy LB", "Joy RB", "Joy Back", "Joy Start", "Joy LClick", "Joy RClick" };
	public static readonly float ALT_POWERS_TRIGGER_THRESHOLD = 0.6f;

    public static float StickSensitivity() {
        // Stored sensitivity defaults to 1 and is clamped to between 0.4 and 8.
        float val = PlayerPrefs.GetFloat("JoystickSensitivity", 1);
        val = Mathf.Clamp(val, 0.4f, 8);
        return val;
    }

    public static bool AnyJoystickButton()
    {
		foreach (string s in JoystickSupport.buttonStrings)
        {
            if (Input.GetButtonDown(s))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Last frame's d-pad reading, so a held direction acts once until it drops back below the
    /// press threshold.
    /// </summary>
    private Vector2 prevDpad = Vector2.zero;
    private Vector2 dpad = Vector2.zero;

    public static Vector2 LeftStick(float threshold = 0.4f)
    {
        if (!AVAILABLE || !ACTIVE)
        {
            return Vector2.zero;
        }

		Vector2 raw = new Vector2(Input.GetAxis("Joy L Horizontal"), Input.GetAxis("Joy L Vertical"));
        if (raw.magnitude < threshold)
        {
            return Vector2.zero;
        }
        // Rescales the part beyond the dead zone to roughly 0 to 1 while keeping direction. With
        // threshold 0.4, a raw magnitude of 0.7 gives (0.7 - 0.4) / 0.61, about 0.49, and full
        // tilt of 1.0 gives about 0.98.
        return raw.normalized * (raw.magnitude - threshold) / (1.01f - threshold);
    }

    public static Vector2 RightStick(float threshold = 0.4f)
    {
        if (!AVAILABLE || !ACTIVE)
        {
            return Vector2.zero;
        }

		Vector2 raw = new Vector2(Input.GetAxis("Joy R Horizontal"), Input.GetAxis("Joy R Vertical"));
        if (raw.magnitude < threshold)
        {
            return Vector2.zero;
        }
        // Same dead-zone scaling as LeftStick.
        return raw.normalized * (raw.magnitude - threshold) / (1.01f - threshold);
    }

    private bool InBattle()
    {
        return manager.inst != null && player.inst != null;
    }

	// Update is called once per frame
	void Update () {
        if (ACTIVE)
        {
            prevDpad = dpad;
            dpad = new Vector2(Input.GetAxis("Joy D Horizontal"), Input.GetAxis("Joy D Vertical"));

            if (InBattle() && player.inst.selected != null)
            {
                unit u = player.inst.selected;
                float pressThreshold = 0.65f;
                // A d-pad direction counts only when last frame's d-pad magnitude was under 0.65.
                // An X or Y press bypasses this check, so face buttons still work while the d-pad
                // is held. Directions are tested left, up, right, then down, and only the first
                // match acts.
                if (prevDpad.magnitude < pressThreshold || Input.GetButtonDown("Joy X") || Input.GetButtonDown("Joy Y"))
                {
                    if (dpad.x < -pressThreshold || PowerButtonDown(ability.LEFT))
                    {
                        if (u.IsAiming(ability.LEFT))
                        {
                            u.aimingPower.SwitchFiringMode();
                        } else
                        {
                            u.TryAiming(ability.LEFT);
                        }
                    } else if (dpad.y > pressThreshold || PowerButtonDown(ability.UP))
                    {
                        if (u.IsAiming(ability.UP))
                        {
                            u.aimingPower.SwitchFiringMode();
                        } else
                        {
                            u.TryAiming(ability.UP);
                        }
                    }
                    else if (dpad.x > pressThreshold || PowerButtonDown(ability.RIGHT))
                    {
                        if (u.IsAiming(ability.RIGHT))
                        {
                            u.aimingPower.SwitchFiringMode();
                        }
                        else
                        {
                            u.TryAiming(ability.RIGHT);
                        }
                    }
                    else if (dpad.y < -pressThreshold || PowerButtonDown(ability.DOWN))
                    {
                        if (u.IsAiming(ability.DOWN))
                        {
                            u.aimingPower.SwitchFiringMode();
                        }
                        else
                        {
                            u.TryAiming(ability.DOWN);
                        }
                    }
                }

                if (Input.GetButtonDown("Joy B") && u.aimingPower != null)
                {
					u.CancelAim();
                }

                if (manager.GetCurrentState() == 0 && Input.GetButtonDown("Joy Start"))
                {
                    manager.PressPhaseButton();
                }
            }
            // Any key-down that is not one of the listed joystick buttons hands control back. The
            // else branch reactivates only on those buttons, so d-pad or stick axes alone never
            // turn ACTIVE on.
            if (Input.anyKeyDown && !AnyJoystickButton())
            {
                JoystickSupport.ACTIVE = false;
            }
        } else
        {
            //joystick off - reactivate
            if (AnyJoystickButton())
            {
                JoystickSupport.ACTIVE = true;
            }
        }

    }

    private static bool PowerButtonDown(int i)
    {
        // RT held past 0.6 selects the alternate pair, so X maps to LEFT or RIGHT and Y maps to UP
        // or DOWN.
        bool altHeld = Input.GetAxis("Joy RT") > ALT_POWERS_TRIGGER_THRESHOLD;
        switch (i)
        {
            case ability.LEFT:
                return Input.GetButtonDown("Joy X") && !altHeld;
            case ability.UP:
                return Input.GetButtonDown("Joy Y") && !altHeld;
            case ability.RIGHT:
                return Input.GetButtonDown("Joy X") && altHeld;
            case ability.DOWN:
                return Input.GetButtonDown("Joy Y") && altHeld;
            default:
                return false;
        }
    }
}
