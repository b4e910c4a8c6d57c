using UnityEngine;

/// <summary>
/// The enemy's current state, which EnemyPatrol reads and moves on; TempState remembers a stand
/// interrupted by a hit.
/// </summary>
public class EnemyStatus : MonoBehaviour
{
    public enum EnemyState { Idle, IdleWalk, Chase, Run, RunandFire, G_Run, FiretoRun, StandFireforFR, Hurt }

    public enum TmpState { None, StandFireforFR }

    public EnemyState CurrentEnemyState;
    public TmpState TempState;
}
