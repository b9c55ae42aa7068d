// Stand-in for the analytics object: logs each event it would send.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour {

    public void pSetEventStr(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }
}
