/*
 * Plays three help texts in a timed sequence. Each slides in from 1.5 screen widths to the right
 * and back out, and then the object hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Help : MonoBehaviour {
	public Text helptxt1;
	public Text helptxt2;
	public Text helptxt3;
	// Use this for initialization
	void Start () {

	}
	void OnEnable()
	{
		AnimHelpTxt ();
	}

	void AnimHelpTxt()
	{
		float moveamt = Screen.width * 1.5f;
		// Timeline: text 1 shows from 1–5 s, text 2 from 4–9 s and text 3 from 8–13 s, so each
		// overlaps the next briefly. The panel is disabled at 15 s, after the last slide has
		// finished.
		iTween.MoveFrom (helptxt1.gameObject, iTween.Hash ("x", moveamt, "time", 0.5f, "delay", 1f));
		iTween.MoveTo (helptxt1.gameObject, iTween.Hash ("x", moveamt, "time", 0.5f, "delay", 5f));
		iTween.MoveFrom (helptxt2.gameObject, iTween.Hash ("x", moveamt, "time", 0.5f, "delay", 4f));
		iTween.MoveTo (helptxt2.gameObject, iTween.Hash ("x", moveamt, "time", 0.5f, "delay", 9f));
		iTween.MoveFrom (helptxt3.gameObject, iTween.Hash ("x", moveamt, "time", 0.5f, "delay", 8f));
		iTween.MoveTo (helptxt3.gameObject, iTween.Hash ("x", moveamt, "time", 0.5f, "delay", 13f));
		Invoke ("DisableThis", 15f);
	}

	void DisableThis()
	{
		gameObject.SetActive (false);
	}
}
