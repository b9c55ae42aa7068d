/*
 * Keeps a reference to an AudioSource that is assigned in the Inspector.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public AudioSource audS;

    
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
