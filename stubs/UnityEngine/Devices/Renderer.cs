// Stand-in for the Unity engine: Renderer and MeshRenderer (draw nothing; keep their enabled flag) and Gizmos (no-op).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        internal override bool IsEnabled { get { return enabled; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class Gizmos
    {
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}
