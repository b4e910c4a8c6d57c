/*
 * Breaks a vehicle apart when BlastThis is called. It spawns a short-lived effect, detaches each
 * part as a physics body pushed outward from the vehicle's position, schedules the parts and the
 * vehicle for destruction, and removes the vehicle from LCChecker.
 */
using UnityEngine;

public class VehicleBlaster : MonoBehaviour {

    public GameObject[] ExploidParts;
    public GameObject ExploidEffect;
    public bool DestroyMainBody;
    public GameObject MainBodyReplacer;

    public float explosionforce = 200f;
    public float explosionradius = 50f;

    // Use this for initialization
    void Start()
    {
        if (MainBodyReplacer)
        {
            MainBodyReplacer.SetActive(false);
        }
    }

    public void BlastThis()
    {
        GameObject exEff = Instantiate(ExploidEffect, transform.position, transform.rotation);
        Destroy(exEff, 3f);
        if (MainBodyReplacer)
        {
            // When a replacer exists, it takes the place of the first part and is detached, so it
            // is left behind after the vehicle is destroyed.
            ExploidParts[0].SetActive(false);
            MainBodyReplacer.SetActive(true);
            MainBodyReplacer.transform.parent = null;
        }
        for (int i = 0; i < ExploidParts.Length; i++)
        {
            ExploidParts[i].transform.parent = null;
            ExploidParts[i].AddComponent<BoxCollider>();
            if (!ExploidParts[i].GetComponent<Rigidbody>())
            {
                ExploidParts[i].AddComponent<Rigidbody>();
            }
            if (GetComponent<Renderer>())
            {
                // Sets each part's mass from the vehicle renderer's bounds height.
                ExploidParts[i].GetComponent<Rigidbody>().mass = GetComponent<Renderer>().bounds.size.y;
            }
            ExploidParts[i].GetComponent<Rigidbody>().AddExplosionForce(explosionforce, transform.position, explosionradius);
			// When DestroyMainBody is false, part 0 is not destroyed and stays in the scene.
			if (!DestroyMainBody) {
				if (i > 0)
					Destroy (ExploidParts [i], 5f);
			} else
				Destroy (ExploidParts [i], 5f);
        }
        Destroy (gameObject, 4f);
        LCChecker.singleton.RemoveCurrentDest(gameObject);
    }
}
