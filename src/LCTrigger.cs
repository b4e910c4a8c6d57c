/*
 * A level target that reports itself to LCChecker the first time the player enters it, then
 * optionally destroys itself after a delay and spawns a three-second effect.
 */
using UnityEngine;

public class LCTrigger : MonoBehaviour {

    public GameObject Effect;
    /// <summary>
    /// A negative value keeps the object in the scene.
    /// </summary>
    public float destroytime = -1;

    
    public void OnTriggerEnter(Collider col)
    {
        if(col.GetComponent<CoverShooter.PlayerController>())
        {
            // The reach flag ensures the report happens only once per object.
            if (reach)
            {
                return;
            }
            reach = true;

            LCChecker.singleton.RemoveCurrentDest(gameObject);

            if (destroytime >= 0)
            {
                Destroy(this.gameObject, destroytime);
            }

            if (Effect)
            {
                GameObject obj = Instantiate(Effect);
                obj.transform.position = this.transform.position;
                Destroy(obj, 3);
            }
        }
    }

    bool reach = false;
}
