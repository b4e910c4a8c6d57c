// Stand-in for the Unity engine (not Unity's code): plain holders for what the engine would draw
// or play. Nothing is drawn or heard; each keeps what the scripts set on it.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        Vector2 offset;
        public Color color = Color.white;
        public Texture mainTexture;

        public Vector2 GetTextureOffset(string propertyName) { return offset; }

        public void SetTextureOffset(string propertyName, Vector2 value) { offset = value; }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;

        /// <summary>This renderer's own material.</summary>
        public Material material
        {
            get { return own ?? (own = new Material()); }
        }

        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
