/*
 * Spawns a visual effect at a bullet impact point described by a Hit value and removes it after a
 * delay.
 */
using UnityEngine;

namespace CoverShooter
{
    public struct Hit
    {
        public Vector3 Position;
        public Vector3 Normal;
        public float Damage;
        public GameObject Attacker;

        public Hit(Vector3 position, Vector3 normal, float damage, GameObject attacker)
        {
            Position = position;
            Normal = normal;
            Damage = damage;
            Attacker = attacker;
        }
    }

    public class HitEffect : MonoBehaviour
    {
        [Tooltip("Effect to be instantiated on the point of bullet impact.")]
        public GameObject Effect;
        [Tooltip("Time to wait before destroying an instantiated effect object.")]
        public GameObject RagDollPrefab;
        public float DestroyAfter = 5;

        public void OnHit(Hit hit)
        {
            // With no effect assigned, a hit does nothing.
            if (Effect == null) return;

            GameObject fx = Instantiate(Effect);
            fx.transform.parent = null;
            // The effect is pushed 0.1 units along the surface normal so it sits just off the
            // surface; a hit at (0,0,0) with normal (0,1,0) places it at (0,0.1,0).
            fx.transform.position = hit.Position + hit.Normal * .1f;
            // Activated explicitly, so an Effect template stored inactive still shows up.
            fx.SetActive(true);
            Destroy(fx, DestroyAfter);
        }

        void OnValidate()
        {
            // Negative delays are clamped to zero in the editor.
            DestroyAfter = Mathf.Max(0, DestroyAfter);
        }
    }
}
