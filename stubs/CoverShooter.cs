// Replacement for the parts of the Cover Shooter asset that the scripts call (written here from
// their callers, not the asset's code): plain. The motor moves its object by the movement it is
// given and keeps every other input, hit and death for whoever looks.
using UnityEngine;

namespace CoverShooter
{
    public struct CharacterMovement
    {
        public Vector3 Direction;
        public float Magnitude;
    }

    public enum WeaponType { }

    public class Gun : MonoBehaviour { }

    public class AIController : MonoBehaviour { }

    public class CharacterMotor : MonoBehaviour
    {
        public float Speed = 5;
        public float LookAngle;
        public bool IsZoomed;
        public Gun Gun;

        public CharacterMovement Movement;
        public int Weapon;
        public int Shots;
        public bool Jumped, Crouched, IsDead;
        public Vector3 LookTarget;
        public Hit LastHit;

        public void InputMovement(CharacterMovement movement)
        {
            Movement = movement;
            transform.position += movement.Direction * movement.Magnitude * Speed * Time.deltaTime;
        }

        public void InputFire() { Shots++; }

        public void InputWeapon(int index) { Weapon = index; }

        public void InputSpace() { Jumped = true; }

        public void InputCrouch() { Crouched = true; }

        public void SetLookTarget(Vector3 target) { LookTarget = target; }

        public void OnHit(Hit hit) { LastHit = hit; }

        public void OnDead() { IsDead = true; }
    }
}
