// Stand-in for the Unity engine (not Unity's code): scene loading. No scene files exist: a load
// destroys the root objects not kept by DontDestroyOnLoad at the end of the frame, makes the name
// the active scene and raises sceneLoaded, which the host uses to build that scene.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "", pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            Engine.Unload();
            if (sceneLoaded != null) Engine.Guard(() => sceneLoaded(GetActiveScene(), LoadSceneMode.Single));
            Engine.Guard(Networking.NetworkManager.SceneLoaded);
        }

        internal static void Reset()
        {
            active = "";
            pending = null;
            sceneLoaded = null;
        }
    }
}
