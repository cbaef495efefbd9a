/*
 * Activates GameObjects in a transform hierarchy. The instance path switches a cached list of
 * objects, gathered once, on or off. The static Set walks the live hierarchy on every call.
 */
using UnityEngine;

public class ActiveRecursively : MonoBehaviour {
	
	GameObject[] mGO;
    void Initialize()
    {
        // Every object must be active first, because GetComponentsInChildren without
        // includeInactive skips inactive objects; waking them first lets the cached list hold the
        // whole tree.
        WakeKids( transform );
        Transform[] kids = GetComponentsInChildren<Transform>();
        mGO = new GameObject[kids.Length];
        for (int i = 0; i < kids.Length; i++)
        {
            mGO[i] = kids[i].gameObject;
        }
    }

    void WakeKids(Transform parent)
    {
        parent.gameObject.SetActive(true);
        for( int i = 0; i < parent.childCount; i++ )
        {
            WakeKids(parent.GetChild(i));
        }
    }
    /// <summary>
    /// Acts only on the objects gathered by Initialize on the first call; children added later are
    /// not included.
    /// </summary>
    public void SetActiveRecursively(bool state)
    {
        if (mGO == null)
            Initialize();
        for (int i = 0; i < mGO.Length; i++ )
        {
            mGO[i].SetActive( state );
        }
    }

    /// <summary>
    /// Unlike SetActiveRecursively, this walks the current hierarchy each time, so children added
    /// later are included.
    /// </summary>
    public static void Set(GameObject go, bool state)
    {
        PassState(go.transform,state);
    }

    static void PassState(Transform parent, bool state)
    {
        parent.gameObject.SetActive( state );
        for (int i = 0; i < parent.childCount; i++)
        {
            PassState(parent.GetChild(i),state);
        }
    }
}
