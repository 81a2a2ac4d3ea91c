// Stand-in for the Unity engine: ParticleSystem (keeps its playing state and module settings; draws nothing).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public ParticleSystemShapeType shapeType;
        public MeshRenderer meshRenderer;

        public bool isPlaying { get; private set; }

        public MainModule main { get { return new MainModule(this); } }

        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            /// <summary>
            /// Read-only here; Unity's main.duration can also be set while the system is stopped.
            /// </summary>
            public float duration { get { return _system.duration; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public ParticleSystemShapeType shapeType { set { _system.shapeType = value; } }

            public MeshRenderer meshRenderer { set { _system.meshRenderer = value; } }
        }
    }

    public enum ParticleSystemShapeType
    {
        Sphere = 0,
        MeshRenderer = 13
    }
}
