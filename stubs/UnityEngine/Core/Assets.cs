// Stand-in for the Unity engine: art assets (Sprite, AudioClip, Font, Material, Mesh, Texture2D) as blank named placeholders.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class Font : Object
    {
    }

    public class Material : Object
    {
    }

    public sealed class Mesh : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }

        public string text { get; }
    }
}
