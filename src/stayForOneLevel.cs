/*
 * While a load is under way, keeps this object across the scene change if the loaded path matches
 * onlyForThisLevel, ignoring case. Otherwise the object is destroyed once the loading screen is
 * almost fully opaque.
 */
using UnityEngine;

public class stayForOneLevel : MonoBehaviour
{
    public string onlyForThisLevel;

    private void Update()
    {
        if(loadingScreen.isLoading)
        {
            if(loadingScreen.inst.lastLoadedPath.ToLower() == onlyForThisLevel.ToLower())
            {
                DontDestroyOnLoad(gameObject);
            }
            else if(loadingScreen.inst.GetAlpha() > 0.99f)
            {
                Destroy(gameObject);
            }
        }
    }
}
