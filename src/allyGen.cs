/*
 * Spawns the current game's hero and followers as child units of this object on its team, once, on
 * the first Update, then centres the main camera on it. The hero stands at the object's position
 * and the followers fill rows above it.
 */
using UnityEngine;

public class allyGen : MonoBehaviour {

    private man hero;
    public int team;

    private man[] followers;

    public GameObject unitPrefab;

    private bool gen;

    public bool bringCameraUponGen = true;

    void Update()
    {
        // The gen flag makes Generate run only on the first frame.
        if (!gen)
        {
            gen = true;
            Generate();
        }
    }

    void Generate()
    {
        hero = currentGame.GetHero();
        hero.ResetPower();
        followers = currentGame.GetFollowers();

        float mult = 16;
        // Each row holds ceil(sqrt(n)) followers; for 5 followers that is 3 per row, with the
        // first row 24 units above the hero and each later row 16 lower.
        int count = Mathf.CeilToInt(Mathf.Sqrt(followers.Length));
        int index = 0;
        float multUp = 8 * count;

        GameObject temp = (GameObject)Instantiate(unitPrefab);
        temp.transform.position = transform.position;
        temp.GetComponent<unit>().repMan = hero;
        temp.GetComponent<unit>().team = team;
        temp.transform.parent = transform;

        while (index < followers.Length)
        {
            mult = 16;
            // Units alternate right and left and widen after every pair: x = 16, -16, 32, -32, and
            // so on.
            for (int i = 0; i < count; i++)
            {
                int translateDir = 1;
                if (i % 2 == 1)
                {
                    translateDir = -1;
                }

                followers[index].ResetPower();
                GameObject go = (GameObject)Instantiate(unitPrefab);
                go.GetComponent<unit>().repMan = followers[index];
                go.transform.position = transform.position + new Vector3(mult, 0, 0) * translateDir + new Vector3(0, multUp);
                go.GetComponent<unit>().team = team;
                go.transform.parent = transform;

                if (i % 2 == 1)
                {
                    mult += 16;
                }

                index++;
                if (index >= followers.Length)
                {
                    break;
                }
            }
            multUp -= 16;
        }

        Camera.main.transform.position = transform.position;
        Camera.main.GetComponent<camScript>().truePos = transform.position;
    }
}
