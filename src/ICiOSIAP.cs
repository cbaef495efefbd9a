/*
 * An empty class: construction does nothing and it keeps no state.
 */
using UnityEngine;
using MiniJSON;

public class ICiOSIAP
{
    public ICiOSIAP()
    {
        
    }
}
