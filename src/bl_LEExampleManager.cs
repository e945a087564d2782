using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Basic example manager for mange/browse from the prefabs created off all code example for this assets
/// </summary>
public class bl_LEExampleManager : MonoBehaviour
{
    [SerializeField]
    public Transform Panel;                                 //the game object where we going to put the examples.
    [SerializeField]
    public List<GameObject> AllPrefabs = new List<GameObject>();        //all prefabs examples for browse.
    public GameObject CurrentObj;                           //current game object
    /// <summary>
    /// This starts at 0, so the first Change(true) shows index 1, not 0.
    /// </summary>
    private int current = 0;                //the index of the current game object example instance

    /// <summary>
    /// Call to change example for created an another instance from the list off prefabs
    /// </summary>
    public void Change(bool forward)
    {
        if (CurrentObj != null)//If there are an object in the UI, destroy them before add another.
        {
            Destroy(CurrentObj);
            CurrentObj = null;
        }

        // The index wraps: forward from the last entry goes to 0, and back from 0 goes to the
        // last. AllPrefabs must not be empty.
        if (forward)
        {
            if (current < AllPrefabs.Count - 1)
            {
                current += 1;
            }
            else
            {
                current = 0;
            }
        }
        else
        {
            if (current > 0)
            {
                current -= 1;
            }
            else
            {
                current = AllPrefabs.Count - 1;
            }
        }


        //Instantiate the next prefab in the list.
        CurrentObj = Instantiate(AllPrefabs[current]);
        // false keeps the prefab's local layout instead of its world position.
        CurrentObj.transform.SetParent(Panel, false);//Set the instanced prefab in to the panel
        // Every prefab needs a RectTransform for this reset.
        RectTransform r = SafeGetComponent.GetComponentSafe<RectTransform>(CurrentObj); //Reset the postion
        r.anchoredPosition = Vector2.zero;
    }
}
