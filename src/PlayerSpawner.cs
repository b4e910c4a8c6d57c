/*
 * Networked player behaviour that syncs no state, since OnSerialize writes nothing and reports no
 * change.
 */
using UnityEngine;
using UnityEngine.Networking;

    public class PlayerSpawner : NetworkBehaviour {

    public override void OnStartLocalPlayer ()
	{
		base.OnStartLocalPlayer ();
	}
    
    void UNetVersion()
    {
    }
    
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{	
		return false;
	}
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
	}
}
