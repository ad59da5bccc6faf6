/*
 * Sets up a grid covering the square from -bound to bound, generates terrain into it with
 * plainsMaker, then builds its colliders. With bound 256 the grid starts at (-256, -256) and is
 * 512 wide and high. The static Generate reruns generation with a new seed and location through
 * the instance, so Awake must have run first.
 */
using UnityEngine;

public class battleGenerator : MonoBehaviour
{
    public static battleGenerator inst;
    public Vector2 bound = new Vector2(256, 256);
    public int seed;
    public mapLocationOLD loc;
    public Gridmap gMap;

    public static Color shadowColor;
    public Color shadow;
    private void Awake()
    {
        // The inspector shadow color is copied into a static so other code can read it without the
        // instance.
        shadowColor = shadow;
        gMap = GetComponentInChildren<Gridmap>();
        gMap.origin = -bound;
        gMap.scanOrigin = gMap.origin;
        gMap.scanWidth = bound.x * 2;
        gMap.scanHeight = bound.y * 2;
        gMap.AutoCreateEmpty();
        inst = this;
        loc = new mapLocationOLD();
        // Terrain is generated before the collider pass so the colliders match the generated map.
        Create();
        gMap.AutoCreateColliderTest();
    }
    public void Create()
    {
        GetComponent<plainsMaker>().Generate(seed);
    }
    public static void Generate(int seed, mapLocationOLD location)
    {
        inst.seed = seed;
        inst.loc = location;
        inst.Create();
    }
    public void CreatePlains()
    {

    }
}
