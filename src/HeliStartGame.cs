using UnityEngine;

/// <summary>
/// Intro helicopter: the start camera is turned off after 2 seconds, and the object is destroyed 2
/// seconds after that.
/// </summary>
public class HeliStartGame : MonoBehaviour {
	public Camera startcamera;
	public Transform rotors;
	// Use this for initialization
	void Start () {
		Invoke ("StartAction", 2f);
	}

	void StartAction()
	{
		startcamera.gameObject.SetActive (false);
		Destroy (gameObject, 2f);
	}

	// Update is called once per frame
	void Update () {
		// Rotates by a fixed step per frame, so the spin speed depends on the frame rate.
		rotors.transform.Rotate (0, 4f,0);
	}
}
