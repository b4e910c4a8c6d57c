/*
 * Waits five seconds after Start, then loads the scene named Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

    void Start()
    {
        Invoke("LoadMyScene", 5f);
    }

	void LoadMyScene()
    {
        SceneManager.LoadScene("Menu");
	}
}
