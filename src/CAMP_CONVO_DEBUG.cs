/*
 * On start, calls gameSave.IncrementRelationship twenty times for the Logan and Deliah pair.
 */
using UnityEngine;

public class CAMP_CONVO_DEBUG : MonoBehaviour {
    void Start()
    {
        for (int i = 0; i < 20; i++)
        {
            gameSave.IncrementRelationship(flamChar.Logan, flamChar.Deliah);
            
        }
    }
}
