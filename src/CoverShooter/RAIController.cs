using UnityEngine;
using UnityEngine.AI;

namespace CoverShooter
{
   /// <summary>
   /// Enemy that patrols between two points, and once given a target runs to the crouch point and
   /// alternates crouching with firing.
   /// </summary>
   public class RAIController : MonoBehaviour
    {
        public NEnemyType enemytype;



        //Components
        NavMeshAgent myagent;
        Animator anim;

        [Header("Patrol Points")]
        public Transform point1;
        public Transform point2;

        [Header("Crouch Point")]
        public Transform crouchpoint;

        Transform Enemy; 

        [Header("GunEffects")]
        public Transform GunPoint;
        public GameObject FireEff;
        //Patrol Parameters
       Vector3 walktarget;

        void Start()
        {
            myagent = GetComponent<NavMeshAgent>();
            anim = GetComponent<Animator>();

            if (enemytype == NEnemyType.Patrol)
            {
                //Idle
                MakeIdle();

                walktarget = point1.position;
                // Waits 2 seconds in idle before the first walk toward point1.
                Invoke("WalkTowardsTarget", 2f);
            }

        }

        //IT will turn dead
        public void Dead()
        {
            myagent.speed = 0;
            anim.SetTrigger("Dead");
            CancelInvoke();
        }

        //Patrolling...
        public void WalkTowardsTarget()
        {
            //Turn on agents movement
            myagent.speed = 1.5f;
            myagent.destination = walktarget;
            myagent.isStopped = false;

            //Start Walking Animation
            anim.SetTrigger("WalkWithRifle");

            // Arrival is polled every 0.5 seconds; each walk starts one poll, which cancels itself
            // on arrival.
            InvokeRepeating("IsDestinationReach",0.5f,0.5f);
        }
        //check destination reach or not...
        void IsDestinationReach()
        {
            if(myagent.remainingDistance <= 0.35f){
                CancelInvoke("IsDestinationReach");

                //Idle
                MakeIdle();

                //changing patrolling direction
                if (walktarget == point2.position)
                {
                    walktarget = point1.position;
                    Invoke("WalkTowardsTarget", 2f);
                }
                else
                {
                    walktarget = point2.position;
                    Invoke("WalkTowardsTarget", 2f);
                }
            }

        }
        //This will make enemy Idle for sometime..
        public void MakeIdle()
        {
            myagent.isStopped = true;
            anim.SetTrigger("Idle");

        }

        //This will make enemy agent to move to crouch point defined at inspector....
        public void RunWithRifleToCrouchPoint()
        {
            //Turn on agents movement
            myagent.isStopped = false;
            myagent.destination = crouchpoint.position;
            myagent.speed = 6f;

            //Start Run Animation
            anim.SetTrigger("RunAndFire");

            // Polls once per second with a 0.3 tolerance, slightly tighter than the 0.35 used on
            // patrol.
            InvokeRepeating("TargetReached", 0.5f, 1f);
        }

        void TargetReached()
        {
            if(myagent.remainingDistance <= 0.3f)
            {
                CancelInvoke("TargetReached");
                CrouchIdle();
            }
        }

        //This will make enemy Crouch Idle for sometime...
        void CrouchIdle()
        {
            myagent.isStopped = true;
            anim.SetTrigger("CrouchIdle");

            //Invoke to fire at enemy
            Invoke("FireRifleOnEnemy", Random.Range(1, 3)); //Interval

        }

        //This will fire at enemy...
        void FireRifleOnEnemy()
        {
            myagent.isStopped = true;
            // Needs SetEnemy to have run first; Enemy is null until then.
            transform.LookAt(Enemy.position);
            anim.SetTrigger("FireRifle");

            //Again Crouch Idle For sometime and repeat same cycle
            Invoke("CrouchIdle", 1.5f);
        }

        /// <summary>
        /// Has no caller in this class; it spawns the muzzle effect and casts a 20 unit ray toward
        /// Enemy, sending OnHit to whatever it strikes.
        /// </summary>
        void Eff () {
            GameObject eff = Instantiate(FireEff, GunPoint.position, transform.rotation);
            //Add Bullet Impact Effect
            RaycastHit hit;
            Vector3 dir = (Enemy.position - GunPoint.position).normalized;
            if (Physics.Raycast(GunPoint.position, dir, out hit, 20f) && hit.collider != null)
            {
                //Draw Debug Ray
                Debug.DrawLine(GunPoint.position, hit.point, Color.yellow, 0.5f);

                //Send Message To each Hitted Gameobject
                hit.collider.SendMessage("OnHit", new Hit(hit.point, -dir, 20f, gameObject), SendMessageOptions.DontRequireReceiver);
            }
        }

        //This function will define him to see enemy.
        public bool IsToSeeEnemy()
        {
            return true;
        }

        //This function used to set enemies...
        public void SetEnemy(GameObject en)
        {
            Enemy = en.transform;
            // Stops patrol polling and any pending walk so the patrol cannot switch the enemy back
            // to idle and walking.
            CancelInvoke("IsDestinationReach");
            CancelInvoke("WalkTowardsTarget");
            RunWithRifleToCrouchPoint();
        }

        void Update()
        {
            
        }

    }

   public enum NEnemyType
   {
       Patrol
   }
}
