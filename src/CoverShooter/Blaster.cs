/*
 * On a hit, spawns a copy of Effect just off the hit surface along its normal, removes that copy
 * after four seconds and destroys this object; with no Effect set, nothing happens.
 */
using UnityEngine;

namespace CoverShooter
{
    public class Blaster : MonoBehaviour
    {
        public GameObject Effect;

        public void OnHit(Hit hit)
        {
            if (this.Effect == null)
                return;

            var effectObject = GameObject.Instantiate(this.Effect);

            effectObject.transform.parent = null;
            effectObject.transform.position = hit.Position + hit.Normal * 0.1f;
            effectObject.SetActive(true);

            Destroy(effectObject, 4.0f);
            Destroy(this.gameObject);
        }
    }
}
