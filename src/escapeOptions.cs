/*
 * Escape screen buttons: menu loads "newTitle" and quit exits the application.
 */
using UnityEngine;

public class escapeOptions : MonoBehaviour {
	
	public highlightButton menu, quit;

	void Update () 
	{
		if(menu.Click())
		{
			loadingScreen.LoadLevel(-1,"newTitle",0,true,false);
		}
		else if(quit.Click())
		{
			Application.Quit();
		}
	}
}
