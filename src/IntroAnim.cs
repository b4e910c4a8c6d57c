/*
 * Plays a timed intro: fades in a picture, types captions letter by letter with a click sound,
 * swaps pictures, slides in a final panel and reveals a start button. Each stage is chained to the
 * next through Invoke delays and iTween callbacks that name methods as strings, so renaming those
 * methods silently breaks the chain. Both buttons record the intro as played in PlayerPrefs and
 * load the Menu scene with the levels page selected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IntroAnim : MonoBehaviour {

	public Image showingimage1;
	public Text showingtext;
	public Text slide3text;
	public GameObject startbtn;
	public GameObject skipbtn;
	public GameObject slide3ref;
	public GameObject slide3;
	/// <summary>
	/// Taken from the same GameObject in OnEnable; its PlayClip1 runs for every typed non-space
	/// character.
	/// </summary>
	RPlayer plyr;
	public Sprite image1, image2;
	string s3text; 

	string txt1 = "A MASSIVE ATTACK IN MAJOR CITIES BY TERRORISTS.  THERE IS A HUGE LOSS ALL OVER THE WORLD.\nTHEY HAVE KILLED ALL INNOCENT PEOPLE." ;
	string text2 = "INTELLIGENCE REPORTS SAY,\nROBERT JONES IS LIABLE FOR THESE RIPS DOWN." ;
	string txt3 = "TAKE A CHARGE COMMANDER!\nYOU ARE APPOINTED FOR THIS \"ELIMINATING TERRORISM\" MISSION.\nGOOD LUCK!";

	void OnEnable()
	{
		plyr = GetComponent<RPlayer> ();
		// The skip button moves in from an x of screen width plus 500 after five seconds.
		iTween.MoveFrom(skipbtn, iTween.Hash("x", Screen.width+500, "delay", 5f));
		SetAlpha (showingimage1, 0);
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0f, "to", 1f, "onupdate", "FadeImageFun1", "time", 4f, "easeType", iTween.EaseType.easeInSine));
		// Typing starts at 3 s, while the 4 s fade-in is still running.
		Invoke ("showtext1", 3f);
	}

	void FadeImageFun1(float ft)
	{
		SetAlpha (showingimage1, ft);
	}

	void showtext1()
	{
		StartCoroutine (animateText());
	}

	IEnumerator animateText() {
		for (int i = 0; i < txt1.Length; i++) {
			showingtext.text += txt1[i];
			// Spaces stay silent, so "A MASSIVE" plays eight clicks over nine characters.
			if (txt1[i]!=' ') {
				plyr.PlayClip1();
			}
			yield return new WaitForSeconds(0.05f);
		}

		// The fade-out begins 2 s after the last letter and lasts 4 s, so Img2Setup at 7 s runs
		// one second after it ends.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1f, "to", 0f, "onupdate", "FadeOutImageFun1", "time", 4f, "easeType", iTween.EaseType.easeInSine, "delay", 2f));
		Invoke ("Img2Setup",7f);
	}

	void FadeOutImageFun1(float ft)
	{
		SetAlpha (showingimage1, ft);
		SetTextAlpha (showingtext, ft);
	}

	void Img2Setup()
	{
		showingimage1.sprite = image2;
		SetAlpha (showingimage1, 0);
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0f, "to", 1f, "onupdate", "FadeImageFun2", "time", 4f, "easeType", iTween.EaseType.easeInSine));
		Invoke ("ShowSlide2Text", 5f);
	}

	void FadeImageFun2(float ft)
	{
		SetAlpha (showingimage1, ft);
	}

	void ShowSlide2Text()
	{
		// The previous fade left the text transparent, so it is cleared and made opaque before
		// retyping.
		showingtext.text = string.Empty;
		SetTextAlpha (showingtext, 1);
		StartCoroutine ("AnimateText2");
	}

	IEnumerator AnimateText2()
	{
		for (int i = 0; i < text2.Length; i++) {
			showingtext.text += text2[i];
			if (text2[i]!=' ') {
				plyr.PlayClip1();
			}
			yield return new WaitForSeconds(0.05f);
		}
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1f, "to", 0f, "onupdate", "FadeOutImageFun2", "time", 4f, "easeType", iTween.EaseType.easeInSine, "delay", 2f));
		// Fade-out ends at 6 s; the next slide starts at 8 s.
		Invoke ("OnCompleteSlide2",8f);
	}

	void FadeOutImageFun2(float ft)
	{
		SetAlpha (showingimage1, ft);
		SetTextAlpha (showingtext, ft);
	}

	void OnCompleteSlide2()
	{
		showingimage1.sprite = image1;
		SetAlpha (showingimage1, 0);
		// Fades only to half alpha, leaving the first picture dimmed behind the third slide.
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0f, "to", 0.5f, "onupdate", "FadeImageFun3", "time", 2f, "easeType", iTween.EaseType.easeInSine));
		Invoke ("Nextt",1f);
	}
	void FadeImageFun3(float ft)
	{
		SetAlpha (showingimage1, ft);
	}

	void Nextt()
	{
		slide3.SetActive (true);
		iTween.MoveTo(slide3.gameObject, iTween.Hash("x", slide3ref.transform.position.x, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine,"delay", 2f));
		Invoke ("AnimateSlide3Text", 3f);
	}

	void AnimateSlide3Text()
	{
		StartCoroutine(animatetext3());
	}

	private IEnumerator animatetext3()
	{
		for (int i = 0; i < txt3.Length; i++) {
			slide3text.text += txt3[i];
			if (txt3[i]!=' ') {
				plyr.PlayClip1();
			}
			yield return new WaitForSeconds(0.05f);
		}
		// Reveals the start button only once, swapping it in for the skip button.
		if(!startbtn.activeInHierarchy)
		{
			startbtn.SetActive (true);
			iTween.ScaleFrom(startbtn, iTween.Hash("x", 0, "y", 0, "easeType", iTween.EaseType.easeOutBack,"time", 0.75f, "delay", .5f ));
			skipbtn.SetActive (false);
		}
	}


	public void OnSkipBtn()
	{
		UIManager.defaultpage = "levels";
		Application.LoadLevel ("Menu");
		PlayerPrefs.SetString ("LineOfGloryIntro", "introplaysuccess");
	}

	public void OnStartMissionClick()
	{
		PlayerPrefs.SetString ("LineOfGloryIntro", "introplaysuccess");
		UIManager.defaultpage = "levels";
		Application.LoadLevel ("Menu");
	}

	/// <summary>
	/// Changes only the alpha channel, keeping the colour's RGB.
	/// </summary>
	void SetAlpha(Image img, float val)
	{
		Color c = img.color;
		c.a = val;
		img.color = c;
	}

	void SetTextAlpha(Text tx, float val)
	{
		Color c = tx.color;
		c.a = val;
		tx.color = c;
	}
}
