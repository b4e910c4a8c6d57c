/*
 * Spins its object about a chosen axis by speed degrees every frame.
 */
using UnityEngine;

public class RotatorScript : MonoBehaviour {
	public Axis RotatingAxis;
	public float speed=0.1f;
	
	/// <summary>
	/// Per frame, not per second: 0.1 at 60 fps is 6 degrees a second.
	/// </summary>
	void LateUpdate ()
    {
        if (RotatingAxis == Axis.X)
        {
            transform.Rotate(speed, 0, 0);
        }
        else if (RotatingAxis == Axis.Y)
        {
            transform.Rotate(0, speed, 0);
        }
        else if (RotatingAxis == Axis.Z)
        {
            transform.Rotate(0, 0, speed);
        }
    }
}

public enum Axis
{
	X,
	Y,
	Z
}
