/*
 * Serializable editor entry pairing a weapon object, its holstered counterpart and an animation
 * type.
 */
using UnityEngine;

namespace CoverShooter
{
    [System.Serializable]
    public struct WeaponDescription
    {
        [Tooltip("Link to the weapon object containg a Gun component.")]
        public GameObject Item;
        [Tooltip("Link to the holstered weapon object which is made visible when the weapon is not used.")]
        public GameObject Holster;
        [Tooltip("Defines character animations used with this weapon.")]
        public WeaponType Type;

        /// <summary>
        /// Looks up the Gun component on every read; null when no Item is set.
        /// </summary>
        public Gun Gun { get { return Item == null ? null : Item.GetComponent<Gun>(); } }
    }
}
