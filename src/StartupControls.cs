/*
 * Plays the opening helicopter scene. Characters stay hidden while the helicopter flies from
 * HeliEndPoint to its placed position and Update spins its rotors each frame. Then StartScene
 * shows the characters and removes this object two seconds later.
 */
using UnityEngine;
public class StartupControls : MonoBehaviour {

	public Transform HeliEndPoint;
	public GameObject Helicoptor;
	public GameObject BackPropels;
	public GameObject TopPropels;
	public Camera ShotCamera;
	public GameObject[] CHARS;

	// Use this for initialization
	void Awake () {
		for(int i=0;i<CHARS.Length;i++){
			CHARS[i].SetActive(false);
		}
	}

	void Start () {
		iTween.MoveFrom(Helicoptor,iTween.Hash("position",HeliEndPoint.position,"time",10,"easeType",iTween.EaseType.easeOutExpo,"delay",1f));
		// Eleven seconds covers the one-second delay plus the ten-second flight.
		Invoke("StartScene",11);
	}

	void StartScene(){
		for(int i=0;i<CHARS.Length;i++){
			CHARS[i].SetActive(true);
		}
		Destroy(gameObject,2);
	}

	// Update is called once per frame
	void Update () {
		BackPropels.transform.Rotate(30,0,0);
		TopPropels.transform.Rotate(0,100,0);
	}
}
