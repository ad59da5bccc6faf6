/*
 * Plain data for one saved run, serialized to XML by saveLoad.
 */
using UnityEngine;

public class save {
    public int percentDone;
    public man hero;
    public man[] followers;
    public int saveIndex;
    public string path;
    public int seed;
}
