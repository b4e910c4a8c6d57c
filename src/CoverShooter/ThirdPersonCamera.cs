using UnityEngine;

namespace CoverShooter
{
    /// <summary>
    /// Follows the local player from behind. Its aim ray goes forward from the player; the point it
    /// meets is handed to the player, and with auto-shoot on, an enemy in the ray is fired at.
    /// Child 0 is the blood overlay that CharacterHealth shows on hits.
    /// </summary>
    public class ThirdPersonCamera : MonoBehaviour
    {
        public GameObject Target;
        public bool stopped;

        public Vector3 Offset = new Vector3(0, 2, -4);
        public float AimRange = 100;

        void LateUpdate()
        {
            if (Target == null || stopped)
                return;

            transform.rotation = Target.transform.rotation;
            transform.position = Target.transform.position + Target.transform.rotation * Offset;

            // The ray starts at the player, so it does not meet the player's own collider.
            Vector3 aim = Target.transform.position + transform.forward * AimRange;
            RaycastHit hit;
            bool onEnemy = false;
            if (Physics.Raycast(Target.transform.position, transform.forward, out hit, AimRange))
            {
                aim = hit.point;
                onEnemy = hit.collider.GetComponent<AIController>() != null;
            }

            PlayerController player = Target.GetComponent<PlayerController>();
            player.CamMovUpdater(aim);

            if (Settings.automode && onEnemy)
                player.AutoShoot();
        }
    }
}
