/*
 * Runs the single-player theme picker. The next and previous buttons step a single shown image
 * between indices 0 and 4 with a scale-in tween. Choosing a theme sets single-player mode, points
 * the network manager at a scene and starts a local host.
 */
using UnityEngine;
using UnityEngine.Networking;
public class SinglePlayer : MonoBehaviour
{
	public static bool singleplayermode = false;
	public GameObject[] imgs;
	Vector3 scaleval;
	int current;
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < imgs.Length; i++) {
			imgs [i].SetActive (false);
		}
		scaleval = imgs [0].transform.localScale;
		imgs [current].SetActive (true);
	}

	public void OnSinglePlayerThemeSelect(int themeno)
	{
		print("Selecting theme index:" + current);
		singleplayermode=true;
		// The scene index comes from current (the shown image), with 2 and 3 swapped: image 2
		// loads OnLineScenes[3] and image 3 loads OnLineScenes[2].
		int scene = current;
		if (current == 2)
			scene = 3;
		else if(current==3)
			scene=2;
		// The online scene is set before StartHost so the host loads it once the server starts.
		NetworkManager.singleton.onlineScene = MyNetworkManager.obj.OnLineScenes[scene];

		NetworkManager.singleton.StartHost ();
		UIManager.obj.ShowLoading ();
	}

	public void OnNextImgClick ()
	{
		// The upper bound of 4 means imgs needs at least five entries.
		if (current < 4) {
			imgs [current].SetActive (false);
			current++;
			imgs [current].SetActive (true);
			imgs [current].transform.localScale = scaleval;
			// ScaleFrom grows the image from zero to scaleval. ResetScale, found by name on this
			// object, then restores scaleval exactly.
			iTween.ScaleFrom (imgs [current], iTween.Hash ("x", 0, "y", 0, "time", 0.5f, "oncomplete", "ResetScale", "oncompletetarget", gameObject, "oncompleteparams", imgs [current]));
		} else {
			current = 4;
		}
	}

	void ResetScale (GameObject g)
	{
		g.transform.localScale = scaleval;
	}

	public void OnPrevImgClick ()
	{
		if (current > 0) {
			imgs [current].SetActive (false);
			current--;
			imgs [current].SetActive (true);
			imgs [current].transform.localScale = scaleval;
			iTween.ScaleFrom (imgs [current], iTween.Hash ("x", 0, "y", 0, "time", 0.5f, "oncomplete", "ResetScale", "oncompletetarget", gameObject, "oncompleteparams", imgs [current]));
		} else {
			current = 0;
		}
	}

	public void OnBackClick ()
	{
		UIManager.obj.HideAll ();
		UIManager.obj.ShowPreviousPage ();
	}

	public void OnMoreGameClick ()
	{
		AdsManager.Instance.ShowMoreGames ();
	}
}
