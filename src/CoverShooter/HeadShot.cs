/*
 * Forwards hits on this object to the CharacterHealth of the nearest ancestor that has one. Start
 * finds it once by walking up the parents, beginning with the parent. If no ancestor has one, hits
 * are ignored.
 */
using UnityEngine;


namespace CoverShooter {
	public class HeadShot : MonoBehaviour {
		CharacterHealth ch;
		void Start () 
		{
			GetCharHealth (gameObject);
		}
		void GetCharHealth(GameObject curr)
		{
			if (curr.transform.parent == null) {
				return;
			}
			if (curr.transform.parent != null) {
				if (curr.transform.parent.gameObject.GetComponent<CharacterHealth> ()) {
					ch = curr.transform.parent.gameObject.GetComponent<CharacterHealth> ();
				} else
					GetCharHealth (curr.transform.parent.gameObject);
			}
		}
		public void OnHit(Hit hit)
		{
			print ("Got in Head Shot..");
			if (ch)
				ch.OnHit (hit);
		}
	}
}
