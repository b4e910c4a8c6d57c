/*
 * Reacts to a hit only once. It spawns the effect at the hit point for two seconds and tips the
 * board to local x 0. Ten seconds later, Reset tips it back to 90 and accepts hits again.
 */
using UnityEngine;
namespace CoverShooter{
	public class TargetBoard : MonoBehaviour {
		public GameObject eff;
		Vector3 angles;
		// Use this for initialization
		bool _ishit=false;
		void Start () {
			angles = transform.localEulerAngles;
		}

		public void OnHit(Hit hit){
			if(_ishit)
				return;
			_ishit = true;
			if(eff!=null){
				GameObject effobj = Instantiate(eff);
				effobj.transform.position = hit.Position;
				Destroy(effobj,2);
			}
			print("Got in to targetboard hitt..");
			iTween.RotateTo(gameObject,iTween.Hash("x",0,"easeType",iTween.EaseType.easeOutBounce,"islocal",true));
			Invoke("Reset",10);
		}

		public void Reset(){
			iTween.RotateTo(gameObject,iTween.Hash("x",90,"easeType",iTween.EaseType.easeOutSine,"islocal",true));
			_ishit =false;
		}
	}
}
