/*
 * Keeps toDisable active only while the quality level index is exactly 1, rechecked every frame.
 */
using UnityEngine;

public class disableForQuality : MonoBehaviour
{
    public GameObject toDisable;
    void Start()
    {
        
    }

    void Update()
    {
        toDisable.SetActive(QualitySettings.GetQualityLevel() == 1);
    }
}
