/*
 * Turns the object into a one-shot blast. BlastThis adds a trigger sphere of BlastRadius, spawns
 * the effect and hides the mesh. The object then lives one more second, during which OnTriggerStay
 * kills enemy AI inside the sphere and sets the player's health to zero.
 */
using UnityEngine;

public class Exploid : MonoBehaviour {
	public GameObject BlastEffect;
	public float BlastRadius=10f;
	bool _once;
	public void BlastThis()
	{
		SphereCollider splcol = gameObject.AddComponent<SphereCollider> ();
		splcol.center = Vector3.zero;
		splcol.radius = BlastRadius;
		splcol.isTrigger = true;
		GameObject beffect = Instantiate (BlastEffect);
		beffect.transform.position=transform.position;
		Destroy (beffect, 3f);
		gameObject.GetComponent<MeshRenderer> ().enabled = false;
		Destroy (gameObject, 1f);
	}
	void OnTriggerStay(Collider col)
	{
		if (col && col.GetComponent<CoverShooter.AIController> ()) {
			Destroy (col.gameObject);
			// The object goes at the end of the frame; its collider is switched off so a later
			// physics step cannot count it again.
			col.enabled = false;
			GameObject objd = Instantiate (col.GetComponent<CoverShooter.HitEffect> ().RagDollPrefab);
			objd.transform.position = col.gameObject.transform.position;
			// The ragdoll is pushed away from the blast and upward. An enemy due east gets (1,0,0)
			// + (0,1,0) = (1,1,0), times 6000.
			Vector3 force = (col.transform.position - transform.position).normalized;
			force += Vector3.up;
			CoverShooter.GameManager.enemieskilled++;
			if (LCChecker.singleton) {
				LCChecker.singleton.RemoveCurrentDest (col.gameObject);
			}
			// The ragdoll prefab must have a child named mixamorig:Hips that carries a Rigidbody.
			Rigidbody rig = objd.transform.Find ("mixamorig:Hips").GetComponent<Rigidbody> ();
			rig.AddForce (force * 6000);
			Destroy (objd, 5f);
		}
		if (col.GetComponent<CoverShooter.PlayerController> ()) {
			col.GetComponent<CoverShooter.CharacterHealth> ().NetworkHealth = 0;
		}
	}
}
