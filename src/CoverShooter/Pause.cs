/*
 * Shows the pause popup and keeps the game paused while this component is enabled: enabling sets
 * the shared GameManager.Paused flag, pauses the main player, syncs the audio icon and scales the
 * popup in, while disabling clears the flag and unpauses. Buttons toggle sound between full and
 * silent, close the popup through UIManager, or leave the match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

namespace CoverShooter
{
    public class Pause : MonoBehaviour
    {
        public Sprite audio_on;
        public Sprite audio_off;
        public Image  audio_image;
        public GameObject popup;
        private float fixeddeltatime;
        
        void OnEnable()
		{
            GameManager.Paused = true;
            PlayerController.mainplayer.GetComponent<PlayerController>().SetPause();

            // Only an exact volume of 1 counts as on; any other value, such as 0.5, shows the off
            // sprite.
            if (AudioListener.volume == 1 ) {
                audio_image.sprite = audio_on;
            } else {
                audio_image.sprite = audio_off;
            }

            // Grows the popup from zero scale to its set size over half a second; ignoretimescale
            // keeps it animating even if the time scale is zero.
            iTween.ScaleFrom (popup, iTween.Hash ("x",0,"y",0,"time",0.5f,"ignoretimescale",true)); 

        }

		void OnDisable() {
            GameManager.Paused = false;
            // The player may already be destroyed when this runs, so SetUnPause is only called if
            // it still exists.
            if (PlayerController.mainplayer)
            {
                PlayerController.mainplayer.GetComponent<PlayerController>().SetUnPause();
            }
        }

        public void OnAudClick() {
            // From any volume other than 1, a click restores full volume rather than muting.
            if (AudioListener.volume == 1) {
                AudioListener.volume = 0;
                audio_image.sprite = audio_off;
            } else {
                AudioListener.volume = 1;
                audio_image.sprite = audio_on;
            }
        }

        public void OnCloseClick() {
            UIManager.obj.HidePause();
        }

        public void OnReplayClick() {
            UIManager.obj.ShowLoading ();
            // These two modes end by stopping the host; every other mode removes the local player,
            // drops the match and loads Menu directly.
            if(ModeSelect.selectedmode=="practise" || ModeSelect.selectedmode=="singleplayer"){
                NetworkManager.singleton.StopHost();
                if(NetworkServer.active)
                    NetworkServer.Shutdown();
            } else {
                MyNetworkMigrationManager._isexited = true;
                ClientScene.RemovePlayer (0);
                MyNetworkManager.obj.DestroyExistingMatch ();
                SceneManager.LoadScene ("Menu");
            }
        }
    }
}
