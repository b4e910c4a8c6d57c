using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Mission-fail popup. Retry goes back to the level page, which restarts the same mission.
/// </summary>
public class MFail : MonoBehaviour {
	public static bool _reloadlevel = false;

	/// <summary>
	/// Stopping the local host loads the menu, and defaultpage opens it on level selection, which
	/// sees _reloadlevel and hosts "Mission" + the current level again.
	/// </summary>
	public void OnRetryClick()
	{
		_reloadlevel = true;
		UIManager.defaultpage = "levels";
		NetworkManager.singleton.StopHost ();
		if (NetworkServer.active) {
			NetworkServer.Shutdown ();
		}
	}
}
