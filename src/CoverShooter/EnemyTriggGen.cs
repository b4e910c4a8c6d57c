/*
 * Declares an empty component with no fields or behavior.
 */
using UnityEngine;

namespace CoverShooter
{
    public class EnemyTriggGen : MonoBehaviour
    {
    }
}
