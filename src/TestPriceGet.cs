/*
 * Starts a price refresh, then five seconds later logs the stored price for one fixed identifier.
 */
using UnityEngine;

public class TestPriceGet : MonoBehaviour {

    // Use this for initialization
    void Start () {
        PriceManager.UpdatePrices();
        Invoke("Check", 5);
    }

    private void Check()
    {
        Debug.Log(PriceManager.Get("7a393b14fabb4b0987f6e7e8f08377a8").ToString());
    }


}
