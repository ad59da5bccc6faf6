using System;
using UnityEngine;
using Xunit;

// Presses and releases on a menuButton through the stand-in's mouse, read by the game through FInput.
public class MenuButtonTests
{
	menuButton button;
	Vector3 onButton;
	Vector3 offButton;

	public MenuButtonTests()
	{
		EngineLoop.Reset();

		GameObject camObj = new GameObject("Main Camera");
		camObj.tag = "MainCamera";
		camObj.transform.position = new Vector3(0, 0, -10);
		Camera cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 100;
		// FInput copies the mouse into FInput.mousePosition in its LateUpdate.
		camObj.AddComponent<FInput>();

		GameObject b = new GameObject("button");
		b.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
		button = b.AddComponent<menuButton>();

		onButton = cam.WorldToScreenPoint(Vector3.zero);
		offButton = cam.WorldToScreenPoint(new Vector3(60, 60, 0));
	}

	// Runs a frame and reports the button's clicks in it.
	void Frame(Vector3 mouse, bool held, out bool on, out bool off)
	{
		Input.SetMousePosition(mouse);
		Input.SetMouseButton(0, held);
		EngineLoop.RunFrame();
		on = button.ClickOn();
		off = button.ClickOff();
	}

	[Fact]
	public void PressAndReleaseGivesClickOnThenClickOffOnce()
	{
		bool on, off;
		Frame(onButton, false, out on, out off);
		Assert.False(on || off);
		Frame(onButton, true, out on, out off);
		Assert.True(on);
		Assert.False(off);
		Assert.True(button.MouseOver());
		Assert.Equal(button, menuButton.CurrentMouseOver());
		Frame(onButton, true, out on, out off);
		Assert.False(on || off);
		Frame(onButton, false, out on, out off);
		Assert.False(on);
		Assert.True(off);
		Frame(onButton, false, out on, out off);
		Assert.False(on || off);
	}

	[Fact]
	public void ReleaseOffTheButtonGivesNone()
	{
		bool on, off;
		Frame(onButton, false, out on, out off);
		Frame(onButton, true, out on, out off);
		Assert.True(on);
		// The mouse leaves while held: FInput picks it up at the end of this frame.
		Frame(offButton, true, out on, out off);
		Frame(offButton, false, out on, out off);
		Assert.False(on || off);
		Frame(offButton, false, out on, out off);
		Assert.False(on || off);
	}

	[Fact]
	public void InactiveButtonNeverClicks()
	{
		button.SetActive(false);
		Assert.False(button.gameObject.activeSelf);
		bool on, off;
		Frame(onButton, false, out on, out off);
		Frame(onButton, true, out on, out off);
		Assert.False(on || off);
		Frame(onButton, false, out on, out off);
		Assert.False(on || off);
		Assert.False(button.MouseOver());
		Assert.False(menuButton.Hovering());

		// Active object but inactive button: still no click or hover.
		button.gameObject.SetActive(true);
		button.active = false;
		Frame(onButton, true, out on, out off);
		Assert.False(on || off);
		Frame(onButton, false, out on, out off);
		Assert.False(on || off);
		Assert.Null(menuButton.CurrentMouseOver());
	}
}
