/*
 * Starts the assigned MovingPath when any object with a PlayerController enters this trigger.
 */
using UnityEngine;

public class LevelTrigger : MonoBehaviour {

    public MovingPath path;

	
	public void OnTriggerEnter(Collider col)
    {
        if(col.GetComponent<CoverShooter.PlayerController>())
        {
            if(path)
            {
                path.isstarted = true;
            }
        }
    }
}
