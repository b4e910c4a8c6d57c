/*
 * Moves an enemy's NavMeshAgent around a loop of patrol points, checking for arrival every quarter
 * second and pausing at each point before heading to the next. Awake gathers sibling components,
 * picks a random walk speed, aims the agent at the first point and schedules GotoNextPoint. Each
 * check applies run speed for running states and, on arrival, starts EnemyWaitAtNode. That
 * coroutine changes the shared EnemyStatus state before and after the wait, then sets the next
 * destination. Cancel_Goto_Invoke ends the checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyPatrol : MonoBehaviour
{
    public GameObject Player;

    private EnemyStatus EnemyStatus_Script;
    private EnemyShooting EnemyShoot_Script;
    private Enemy_GranedeManager EnemyG_Script;

    public Transform[] PatrolBetweenPoints;
    public Transform[] CrouchPoints;

    private int DestPoint;
    public NavMeshAgent agent;

    public NavMeshAgent Agent
    {
        get { return agent; }
        set { agent = value; }
    }

    private float WanderSpeed;

    public float EnemyWaitTime;

    public float MinWalkSpeed;
    public float MaxWalkSpeed;

    public float MinRunSpeed;
    public float MaxRunSpeed;

    private float Distance;
    // Use this for initialization
    void Awake()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        EnemyShoot_Script = this.GetComponent<EnemyShooting>();
        EnemyStatus_Script = this.GetComponent<EnemyStatus>();
        EnemyG_Script = this.GetComponent<Enemy_GranedeManager>();
        // Picked once per enemy, so each enemy keeps its own walk speed between MinWalkSpeed and
        // MaxWalkSpeed.
        WanderSpeed = Random.Range(MinWalkSpeed, MaxWalkSpeed);
        agent = GetComponent<NavMeshAgent>();
        agent.transform.position = this.transform.position;
        agent.autoBraking = true;
        agent.speed = WanderSpeed;
        // DestPoint starts at 0, so PatrolBetweenPoints needs at least one point here.
        agent.destination = PatrolBetweenPoints[DestPoint].position;

        // The method is found by name, so renaming GotoNextPoint would quietly stop patrolling.
        InvokeRepeating("GotoNextPoint", 0.25f, 0.25f);
    }

    public void SetEnemySpeed()
    {
        if (EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.Run || EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.RunandFire 
            || EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.G_Run)
        {
            // Other states leave agent.speed as it is, so this value stays until something else
            // sets it.
            agent.speed = MinRunSpeed;
        }
    }

    public void Cancel_Goto_Invoke()
    {
        CancelInvoke("GotoNextPoint");
    }

    public void GotoNextPoint()
    {
        SetEnemySpeed();

        // remainingDistance can read 0 while a path is still pending, so a pending path is not
        // taken as arrival.
        if (!agent.pathPending && agent.remainingDistance <= 0.2f)
        {
            // Started by name so the StopCoroutine call by name inside the coroutine can stop it.
            StartCoroutine("EnemyWaitAtNode");
        }
    }

    IEnumerator EnemyWaitAtNode()
    {
        // Before the wait, a chase that reaches a point drops to Idle, and running while firing
        // turns into standing fire with the agent halted.
        if (EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.Chase)
        {
            EnemyStatus_Script.CurrentEnemyState = EnemyStatus.EnemyState.Idle;
        }
        if (EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.RunandFire || EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.FiretoRun)
        {
            EnemyStatus_Script.CurrentEnemyState = EnemyStatus.EnemyState.StandFireforFR;
            Agent.Stop();
        }

        yield return new WaitForSeconds(EnemyWaitTime);

        // After the wait, standing fire goes back to FiretoRun and movement resumes. The same
        // happens when Hurt interrupted it and TempState recorded StandFireforFR.
        if (EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.StandFireforFR)
        {
            EnemyStatus_Script.CurrentEnemyState = EnemyStatus.EnemyState.FiretoRun;
            Agent.Resume();
        }

        if (EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.Hurt && EnemyStatus_Script.TempState == EnemyStatus.TmpState.StandFireforFR)
        {
            EnemyStatus_Script.CurrentEnemyState = EnemyStatus.EnemyState.FiretoRun;
            Agent.Resume();
        }

        if (EnemyStatus_Script.CurrentEnemyState == EnemyStatus.EnemyState.Idle)
        {
            EnemyStatus_Script.CurrentEnemyState = EnemyStatus.EnemyState.IdleWalk;
        }

        // Advances then wraps: after moving to the last index, DestPoint becomes -1 so the next
        // increment gives 0. With 3 points the order is 1, 2, 0, 1, 2, 0; a single point stays 0.
        DestPoint = (DestPoint + 1) % PatrolBetweenPoints.Length;
        agent.destination = PatrolBetweenPoints[DestPoint].position;

        if (DestPoint == PatrolBetweenPoints.Length - 1)
        {
            DestPoint = -1;
        }
        // Stops every coroutine this component started under this name, including other waits
        // already running.
        StopCoroutine("EnemyWaitAtNode");
    }
}
