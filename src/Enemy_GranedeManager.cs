using UnityEngine;

/// <summary>
/// The enemy's grenade part; EnemyPatrol only looks it up.
/// </summary>
public class Enemy_GranedeManager : MonoBehaviour
{
}
