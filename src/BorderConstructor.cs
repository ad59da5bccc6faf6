/*
 * Builds a frame of tiles around the map bounds from a hidden template, tinted to the map's
 * background colour. Rows are laid along the top and bottom edges and columns along the left and
 * right. Tiles are LENGTH (256) apart and rotated 0, 180, 90 and -90 degrees. TryConstruct reuses
 * the live singleton or instantiates the prefab from Resources. Each rebuild destroys the previous
 * tiles before laying new ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class BorderConstructor : MonoBehaviour
{
    public GameObject borderObject;
    float LENGTH = 256;
    List<GameObject> top;
    List<GameObject> bottom;
    List<GameObject> left;
    List<GameObject> right;
    public static BorderConstructor inst;

    public static void TryConstruct()
    {
        if(inst != null && inst.gameObject.activeInHierarchy)
        {
            inst.ConstructBorder();
        }
        else
        {
            // A missing or inactive instance is replaced by a fresh copy, and inst now points to
            // it.
            inst = Instantiate(Resources.Load<GameObject>("BorderConstructor")).GetComponent<BorderConstructor>();
            inst.ConstructBorder();
        }
    }

    private void Awake()
    {
        // The template is hidden so only its clones show; MkObj reactivates each clone.
        borderObject.gameObject.SetActive(false);
        foreach (SpriteRenderer a in borderObject.GetComponentsInChildren<SpriteRenderer>())
        {
            a.color = mapInfo.inst.bgColor;
        }
    }

    private void Start()
    {
    }
    List<GameObject> borderObjects;
    public void ConstructBorder()
    {
        borderObject.gameObject.SetActive(false);
        // The tint is reapplied on every build so clones take the current background colour.
        foreach (SpriteRenderer a in borderObject.GetComponentsInChildren<SpriteRenderer>())
        {
            a.color = mapInfo.inst.bgColor;
        }
        if (borderObjects != null)
        {
            for(int i = 0; i < borderObjects.Count; i++)
            {
                Destroy(borderObjects[i]);
            }
        }
        borderObjects = new List<GameObject>();
        // Every tile sits at this fixed depth, which RoundVector also receives.
        float z = -225;

        // The loops treat topBound as the maximum corner and lowBound as the minimum.
        Vector2 starter = manager.topBound;
        Vector2 ender = manager.lowBound;

        //add tiles along the x axis
        float x = ender.x;
        top = new List<GameObject>();
        // A tile is placed before the bound check, so each edge gets at least one. With x bounds 0
        // and 600, centres fall at 128, 384 and 640, and the loop stops once x reaches 768.
        while (true)
        {
            GameObject t = MkObj();
            t.transform.position = new Vector3(x + LENGTH / 2, starter.y, z);
            t.transform.position = tools.RoundVector(t.transform.position, z);
            x += LENGTH;
            top.Add(t);
            if (x > starter.x)
            {
                break;
            }
        }
        x = ender.x;
        bottom = new List<GameObject>();
        while (true)
        {
            GameObject t = MkObj();
            t.transform.Rotate(0, 0, 180);
            t.transform.position = new Vector3(x + LENGTH / 2, ender.y, z);
            t.transform.position = tools.RoundVector(t.transform.position, z);
            x += LENGTH;
            bottom.Add(t);
            if (x > starter.x)
            {
                break;
            }
        }


        //add tiles along the y axis
        float y = ender.y;
        left = new List<GameObject>();
        while (true)
        {
            GameObject t = MkObj();
            t.transform.Rotate(0, 0, 90);
            t.transform.position = new Vector3(ender.x, y + LENGTH / 2, z);
            t.transform.position = tools.RoundVector(t.transform.position, z);
            y += LENGTH;
            left.Add(t);
            if (y > starter.y)
            {
                break;
            }
        }
        y = ender.y;
        right = new List<GameObject>();
        while (true)
        {
            GameObject t = MkObj();
            t.transform.Rotate(0, 0, -90);
            t.transform.position = new Vector3(starter.x, y + LENGTH / 2, z);
            t.transform.position = tools.RoundVector(t.transform.position, z);
            y += LENGTH;
            right.Add(t);
            if (y > starter.y)
            {
                break;
            }
        }

        borderObjects.AddRange(top);
        borderObjects.AddRange(right);
        borderObjects.AddRange(bottom);
        borderObjects.AddRange(left);

    }

    GameObject MkObj()
    {
        GameObject m = Instantiate(borderObject);
        m.gameObject.SetActive(true);
        // Tiles are parented under this object, and ConstructBorder destroys each one individually
        // on rebuild.
        m.transform.parent = transform;
        return m;
    }
}
