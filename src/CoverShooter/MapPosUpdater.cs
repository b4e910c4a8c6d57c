/*
 * Holds references to a map icon and a minimap camera; its per-frame update only returns early
 * when no icon is set.
 */
using UnityEngine;
using CoverShooter;
using UnityEngine.Networking;

namespace CoverShooter
{
    public class MapPosUpdater : MonoBehaviour {

        public GameObject MapIcon;

        public Transform MiniMapCamera;

        // Update is called once per frame
        void Update () {

            if(MapIcon==null)
            {
                return;
            }
        }
    }
}
