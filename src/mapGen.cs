/*
 * Fills a width-by-height grid with random plains tiles spaced 16 units apart from origin. It also
 * exposes two child cover sprites through a static instance set in Awake.
 */
using UnityEngine;

public class mapGen : MonoBehaviour
{

    public int width;
    public int height;
    public int seed;

    public Vector3 origin;

    int[,] atlas;

    private SpriteRenderer groundCover;
    private SpriteRenderer allCover;

    public static mapGen inst;

    void Awake()
    {
        inst = this;
        groundCover = transform.Find("groundCover").GetComponent<SpriteRenderer>();
        allCover = transform.Find("allCover").GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // Seeding Unity's shared Random here makes each tile's roll depend on seed.
        Random.InitState(seed);
        atlas = new int[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                GameObject go = spriteRef.GetSpriteObject("spriteObject");
                // Each tile passes Random.value, scaled by 10000 and floored, to
                // RandomPlainsSprite.
                go.GetComponent<SpriteRenderer>().sprite = mapTiles.RandomPlainsSprite(Mathf.FloorToInt(Random.value * 10000));
                go.transform.parent = transform;
                go.transform.localPosition = origin + new Vector3(16 * x, 16 * y, 0);
            }
        }
    }

    public static SpriteRenderer GetGroundCover()
    {
        // Both getters fail with a null reference until some mapGen's Awake has set inst.
        return inst.groundCover;
    }

    public static SpriteRenderer GetAllCover()
    {
        return inst.allCover;
    }
}
