/*
 * Spawns a test formation of randomly generated units at start, one per entry in levels. Units go
 * either on a grid of rowWidth columns spaced by spacing, or scattered inside a circle of the
 * given radius. Each unit gets its level from levels, a job from classes, and a seed derived from
 * a time-based base seed, so separate runs differ.
 */
using UnityEngine;

public class allyDebug : MonoBehaviour {

    public int team;

    public int seed;
    public fjob[] classes;
    public int[] levels;

    public bool randomClass = true;

    public GameObject unitPrefab;

    public bool facingUp;

    public float spacing = 12;
    public float radius = 50;

    public bool randomInCircle;

    public int helmetType = -1;

    public int rowWidth;

    public bool noName;

    public int elevation;

    void Start()
    {
        // Base seed from team and the current clock; for team 1 at second 5 and millisecond 250 it
        // is 60000 + 5000 + 250 = 65250.
        seed = team * 60000 + System.DateTime.Now.Second * 1000 + System.DateTime.Now.Millisecond;
        UnityEngine.Random.InitState(seed);
        int counter = rowWidth;
        Vector2 mult = new Vector2(-8 * classes.Length, 0);
        int index = 0;

        bool breakAhh = false;

        for (int j = 0; j < 10000; j++)
        {
            for (int i = 0; i < counter; i++)
            {
                // Grid placement puts column i, row j at (i*spacing, j*spacing); with rowWidth 3
                // and spacing 12 the fifth unit (index 4) lands at (12, 12).
                mult = new Vector2(i * spacing, j * spacing);
                if (randomInCircle)
                {
                    mult = UnityEngine.Random.insideUnitCircle * radius;
                }
                man one = new man();
                one.level = levels[index];
                one.helmetType = helmetType;
                one.noName = noName;

                // When levels is longer than classes, the extra units reuse the last class.
                if (index >= classes.Length)
                {
                    one.jobType = classes[classes.Length - 1];
                }
                else
                {
                    one.jobType = classes[index];
                }
                if (randomClass)
                {
                    one.jobType = classes[Random.Range(0, classes.Length)];
                }
                // Each unit's seed is offset by 1000 per index from the base seed.
                one.seed = seed + index * 1000;
                one.GenerateRandom = true;
                one.KickStart();



                GameObject go = (GameObject)Instantiate(unitPrefab);
                go.GetComponent<unit>().repMan = one;
                go.GetComponent<unit>().team = team;
                go.transform.position = transform.position + new Vector3(mult.x, mult.y, 0);
                go.GetComponent<unit>().facingUp = facingUp;
                go.GetComponent<unit>().elevation = elevation;


                mult.x += 16;
                index++;
                // Spawning ends once every level has been used; the outer 10000 limit only bounds
                // the number of rows.
                if (index >= levels.Length)
                {
                    breakAhh = true;
                    break;
                }
            }
            if (breakAhh)
            {
                break;
            }
        }
    }
}
