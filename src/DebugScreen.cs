/*
 * Builds a scene selection screen. It reads a text copy of the build settings from Resources,
 * takes a scene name from each line containing "path:", and lays out one button per name starting
 * from a template button. Clicking a button plays a sound and loads that scene by name. Active
 * lets other code tell whether this screen is up, and fgm is created from Resources if absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugScreen : MonoBehaviour
{
    public menuButton firstSceneButton;

    private List<menuButton> sceneButtons;

    private static DebugScreen inst;
    public static bool Active()
    {
        return inst != null && inst.isActiveAndEnabled;
    }

    void Awake()
    {
        inst = this;

        sceneButtons = new List<menuButton>();
        Vector3 pos = firstSceneButton.transform.position;

        TextAsset buildSettings = Resources.Load<TextAsset>("CopyOfBuildSettings");
        string settings = buildSettings.text;
        string[] buildLines = settings.Split('\n');
        List<string> levelNames = new List<string>();
        for(int i = 0; i < buildLines.Length; i++)
        {
            string line = buildLines[i];
            if (!line.Contains("path:"))
            {
                continue;
            }
            string[] nms = line.Split('/');
            string platformName = string.Empty;
            foreach (string n in nms)
            {
                if (n.Contains(".unity"))
                {
                    // A segment "Level1.unity" yields "Level1"; everything after the first dot is
                    // dropped.
                    platformName = n.Split('.')[0];
                    break;
                }
            }
            if (platformName != string.Empty)
            {
                levelNames.Add(platformName);
            }
        }

        for (int i = 0; i < levelNames.Count; i++)
        {
            string nm = levelNames[i];
            menuButton button;
            if (i == 0)
            {
                button = firstSceneButton;
                pos = firstSceneButton.transform.position;
            }
            else
            {
                // Buttons stack 10 units apart and wrap to a new column 100 units right once y
                // drops below -120. Starting at -50, eight buttons fit before the ninth opens the
                // next column.
                pos += new Vector3(0, -10, 0);
                if(pos.y < -120)
                {
                    pos.y = firstSceneButton.transform.position.y;
                    pos.x += 100;
                }
                button = Instantiate(firstSceneButton.gameObject, pos, Quaternion.identity).GetComponent<menuButton>();
            }
            button.gameObject.name = nm;
            button.GetComponent<TextMesh>().text = nm;
            sceneButtons.Add(button);
        }

        if(fgm.inst == null)
        {
            tools.CreateFromResources("fgm");
        }
    }

    void Update()
    {
        for (int i = 0; i < sceneButtons.Count; i++)
        {
            if (sceneButtons[i].ClickOn())
            {
                soundPlayer.PlayFromResources("opendoor");
                loadingScreen.LoadLevel(-1, sceneButtons[i].gameObject.name, 0, false, true);
                // Only one click is handled per frame.
                break;
            }
        }
    }
}
