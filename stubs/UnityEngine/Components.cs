// A plain stand-in for Unity's built-in components and assets (Unity is not rebuilt here): there
// is no renderer, sound or animation; each keeps the state that scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen is fixed at 1280 by 720 pixels here, so (640, 360) is always the centre;
        /// Unity's camera uses the real screen or window size.
        /// </summary>
        const float ScreenWidth = 1280, ScreenHeight = 720;

        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in Host.objects)
                {
                    if (gameObject.tag == "MainCamera" && gameObject.activeInHierarchy)
                    {
                        Camera camera = gameObject.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        // Pixels per unit of distance on the image plane one unit ahead of the camera.
        float Focal
        {
            get { return ScreenHeight / 2 / (float)Math.Tan(fieldOfView * Math.PI / 360); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.rotation.inverse * (position - transform.position);
            return new Vector3(ScreenWidth / 2 + local.x * Focal / local.z, ScreenHeight / 2 + local.y * Focal / local.z, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x - ScreenWidth / 2) / Focal, (position.y - ScreenHeight / 2) / Focal, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] double playedAt = -1;

        public void Play()
        {
            playedAt = Host.unscaledTime;
        }

        public void Stop()
        {
            playedAt = -1;
        }

        public bool isPlaying
        {
            get { return playedAt >= 0 && (loop || (clip != null && Host.unscaledTime < playedAt + clip.length)); }
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] internal MinMaxCurve rate;

        /// <summary>
        /// Does nothing here; Unity's Play starts emitting particles.
        /// </summary>
        public void Play()
        {
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rate
            {
                get { return system.rate; }
                set { system.rate = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Ignores its arguments here; Unity stores the point as a vertex of the drawn line.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public sealed class Sprite : Object
    {
    }
}
