/*
 * Runs the camp conversation menu as one endless coroutine over the static allies list, which
 * Awake empties and each active campfireAlly adds itself to in its Start; since Unity runs every
 * Awake in a scene before any Start, the reset comes before the additions. The routine first
 * lights each ally's talk button when that ally has a new conversation with anyone, then waits for
 * a click. Choosing an ally swaps its button for exit and lights the others by whether they have a
 * new conversation with it, and clicking one of them plays DoConversation, which hands the
 * conversation text to the attached cutsceneActionReader and advances the stored conversation
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class campConvoMenu : MonoBehaviour {
    public static List<campfireAlly> allies;
    cutsceneActionReader actionReader;

    private void Awake()
    {
        allies = new List<campfireAlly>();
        actionReader = GetComponent<cutsceneActionReader>();
    }
    private void Start()
    {
        StartCoroutine(ConvoMenuRoutine());
    }
    IEnumerator ConvoMenuRoutine()
    {
        yield return 1;
        while (true)
        {
            yield return 1;
            //first loop to start.
            foreach (campfireAlly ca in allies)
            {
                ca.activeButton = NewConversationAvailable(ca);
                ca.disableButton = false;
            }
            yield return 1;//for get activebuttons
            bool needRefresh = false;
            while (!needRefresh)
            {
                yield return 1;
                foreach (campfireAlly ca in allies)
                {
                    if (ca.talkButton.Click())
                    {
                        // The chosen ally now shows exit instead of talk until the selection is
                        // cancelled.
                        ca.disableButton = true;
                        bool cancel = false;
                        while (!cancel)
                        {
                            yield return 1;
                            foreach (campfireAlly cca in allies)
                            {
                                if (cca == ca)
                                {
                                    continue;
                                }
                                // Highlights are recomputed against the chosen ally each time this
                                // loop restarts, including after every conversation.
                                cca.activeButton = gameSave.NewConversationAvailable(ca.character, cca.character);
                                cca.disableButton = false;
                            }
                            bool needRefresh2 = false;
                            while (!needRefresh2)
                            {
                                yield return 1;
                                if (ca.exitButton.Click())
                                {
                                    cancel = true;
                                    needRefresh2 = true;
                                    break;
                                }
                                foreach (campfireAlly cca in allies)
                                {
                                    if (cca == ca)
                                    {
                                        continue;
                                    }
                                    if (cca.talkButton.Click())
                                    {
                                        // After a conversation the chosen ally stays selected;
                                        // only its exit button returns to the first state.
                                        yield return DoConversation(ca, cca);
                                        needRefresh2 = true;
                                        break;
                                    }
                                }

                            }
                        }
                        ca.disableButton = false;
                        needRefresh = true;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Relationship values are grouped into tiers by integer division by 10, and at most one
    /// level-up conversation plays per call. With last 10 and current 27 the tiers are 1 and 2, so
    /// tier 2 plays and 20 is stored; with last 20 and current 29 both are 2, and the tier 2
    /// conversation is replayed.
    /// </summary>
    IEnumerator DoConversation(campfireAlly ca, campfireAlly cb)
    {
        int lastLevel = gameSave.RelationshipLastConvoLevel(ca.character, cb.character);
        int currentLevel = gameSave.RelationshipLevel(ca.character, cb.character);
        Debug.Log("Last level: " + lastLevel + "\nCurrent level: " + currentLevel);
        lastLevel /= 10;
        currentLevel /= 10;

        int convoIndex = 0;
        if (lastLevel < currentLevel)
        {
            //lvl up convo.
            lastLevel++;            
            
            string text = gameSave.GetRelationshipConversation(ca.character, cb.character, lastLevel);
            
            // Only the first action's text is replaced; RunAll then plays the reader's whole
            // action list.
            actionReader.arr[0].text = text;
            yield return StartCoroutine(actionReader.RunAll());
            //do lvlUp convo
            lastLevel *= 10;
            gameSave.SetRelationshipLastConvoLevel(ca.character, cb.character, lastLevel);
        }
        else
        {
            string text = gameSave.GetRelationshipConversation(ca.character, cb.character, lastLevel);
            
            actionReader.arr[0].text = text;
            yield return StartCoroutine(actionReader.RunAll());
        }
        yield break;
    }

    bool NewConversationAvailable(campfireAlly ca)
    {
        foreach (campfireAlly cca in allies)
        {
            if(cca == ca)
            {
                continue;
            }
            else
            {
                if(gameSave.NewConversationAvailable(ca.character, cca.character))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
