using UnityEngine;

/// <summary>
/// The enemy's shooting part; EnemyPatrol only looks it up.
/// </summary>
public class EnemyShooting : MonoBehaviour
{
}
