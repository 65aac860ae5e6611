// Plain stand-in for Unity's materials, renderers, cameras and particle systems, so that the
// game's scripts run here; not the engine. Nothing is drawn: `show` in example/ prints the values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color GetColor(string propertyName)
        {
            colors.TryGetValue(propertyName, out Color color);
            return color;
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public float GetFloat(string propertyName)
        {
            floats.TryGetValue(propertyName, out float value);
            return value;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        bool ownCopy;

        /// <summary>
        /// The first read after the material is set copies it, as Unity does, so the asset stays
        /// as it was.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownCopy)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownCopy = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownCopy = false;
            }
        }
    }

    public class Camera : Behaviour
    {
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear
    }

    /// <summary>
    /// Only the time the system has run and whether it plays.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float time;
        public bool isPlaying;
        public bool useAutoRandomSeed = true;

        public MainModule main { get; } = new MainModule();

        public class MainModule
        {
            public bool useUnscaledTime;
            public float simulationSpeed = 1;
        }

        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                // Only time moves on: no particles are made and fixedTimeStep is ignored.
                // isPlaying also stays as it was, while Unity pauses the system after simulating.
                system.time = (restart ? 0 : system.time) + t;
            }
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = true;
            }
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                {
                    system.time = 0;
                }
            }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(false) : new[] { this };
        }
    }
}
