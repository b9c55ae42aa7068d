using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class wtd : MonoBehaviour {

    public GameObject loc;

    // Use this for initialization
    void Start() {
        // Restores the time scale when this scene starts, in case it was left paused.
        Time.timeScale = 1;
        Instantiate(loc);
    }




    // Update is called once per frame
    void Update () {
	
	}

    public void StartGame()
    {
        // Level 1 is the driving scene.
        Application.LoadLevel(1);
    }

}
