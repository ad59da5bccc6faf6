/*
 * Prepares plains generation for a seed: it gathers the sprite set, grid and bounds from sibling
 * components and seeds Unity's Random, so that random draws which follow repeat for the same seed.
 */
using UnityEngine;

public class plainsMaker : MonoBehaviour
{
    public int seed;

    public Color bgColor;

    Vector2 bound;
    Gridmap gMap;


    public int numFences;
    public int minFenceLength;
    public int maxFenceLength;
    public GameObject horFence;
    public GameObject verFence;

    plainsSprites ps;
    public void Generate(int locSeed)
    {
        ps = GetComponent<plainsSprites>();
        gMap = GetComponent<battleGenerator>().gMap;
        seed = locSeed;
        Random.InitState(seed);
        bound = GetComponent<battleGenerator>().bound;

    }


}
