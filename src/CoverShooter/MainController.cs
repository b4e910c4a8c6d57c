using UnityEngine;
using UnityEngine.Networking;

namespace CoverShooter
{
    /// <summary>
    /// Per-scene network controller for the match. Awake also shows first-run help and hides the
    /// target timer online.
    /// </summary>
    public class MainController : NetworkBehaviour
    {
        [HideInInspector]
        public GameObject MyPlayer;
        [HideInInspector]
        public GameObject MyCamera;

        public static MainController obj;
        void Awake()
        {
            obj = this;
            // Help is shown only on the very first run; the saved key stops it from showing again.
            if (!PlayerPrefs.HasKey("LOCMPHELP"))
            {
                UIManager.obj.ShowHelp();
                PlayerPrefs.SetString("LOCMPHELP", "helpplayed");
            }

            GameObject targettimer = GameObject.Find("TargetTimer");
            if (targettimer != null)
            {
                // Online matches have no level countdown, so the timer is hidden.
                if (ModeSelect.selectedmode == "multiplayer")
                {
                    targettimer.SetActive(false);
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetStatus(ReachedPage.InGame);
            }
            // Clears the kill count so kills from an earlier match do not carry into this one.
            GameManager.enemieskilled = 0;
        }

        public void DestroyPlayer()
        {
            // Asks the server to destroy the local player through its command.
            MyPlayer.GetComponent<PlayerController>().CmdDestroyMe(MyPlayer);
        }

        // serialize - take in a writer, return true if any data was written
        // enables you to control what data to serialize and when
        // if you don't use this, unity will serialize and sync all fields with [SyncVar] attributes
        public override bool OnSerialize(NetworkWriter writer, bool forceAll)
        {
            // Nothing is written, so this behaviour never syncs any state.
            return false;
        }

        // deserialize - take in a reader
        // enables you to control how sent data is interpreted and turned into data on the receiving end
        // note: each system calls OnSerialize and OnDeserialize in the same order

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }
}
