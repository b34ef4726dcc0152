// Stand-in for Unity's animation, camera and physics systems (Unity is not available here):
// an Animator plays the named clip of its controller and calls the clip's events by SendMessage;
// cameras draw nothing; 2D circle triggers call OnTriggerEnter2D; a 3D raycast hits box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> All = new List<Animator>();
        public RuntimeAnimatorController runtimeAnimatorController;
        private AnimationClip playing;
        private float clipTime;

        /// <summary>The last trigger or clip asked for, as a scene viewer would see the state.</summary>
        public string LastState { get; private set; }

        static Animator() { Player.FrameSystems += Step; }

        public Animator() { All.Add(this); }

        /// <summary>
        /// Here a trigger at once starts the clip whose name equals it; in Unity it sets a
        /// parameter that the controller's transitions act on.
        /// </summary>
        public void SetTrigger(string name) { Play(name); }

        public void PlayInFixedTime(string stateName) { Play(stateName); }

        private void Play(string name)
        {
            LastState = name;
            playing = null;
            if (runtimeAnimatorController == null) return;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
            {
                if (clip.name == name)
                {
                    playing = clip;
                    clipTime = -1e-4f;
                }
            }
        }

        private static void Step(float dt)
        {
            All.RemoveAll(a => a.destroyed);
            foreach (Animator a in All.ToArray())
            {
                if (a.playing == null || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                AnimationClip clip = a.playing;
                float before = a.clipTime;
                a.clipTime += dt;
                foreach (AnimationEvent e in clip.events)
                {
                    if (e.time > before && e.time <= a.clipTime + 1e-4f) a.gameObject.SendMessage(e.functionName);
                }
                if (a.clipTime >= clip.length && a.playing == clip) a.playing = null;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>Casts along z (the only direction an orthographic camera casts) against the
        /// active box colliders.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            // Box rotation is ignored: each box is tested axis-aligned at its scaled size, whereas
            // Unity tests the rotated collider.
            hit = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Player.Objects.ToArray())
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy) continue;
                Vector3 c = go.transform.TransformPoint(box.center);
                Vector3 s = go.transform.lossyScale;
                float hx = Math.Abs(box.size.x * s.x) / 2, hy = Math.Abs(box.size.y * s.y) / 2, hz = Math.Abs(box.size.z * s.z) / 2;
                if (Math.Abs(ray.origin.x - c.x) > hx || Math.Abs(ray.origin.y - c.y) > hy) continue;
                float distance = Math.Max(0, (c.z - hz) - ray.origin.z);
                if (c.z + hz < ray.origin.z || distance > maxDistance) continue;
                if (!found || distance < hit.distance)
                {
                    hit.collider = box;
                    hit.distance = distance;
                    found = true;
                }
            }
            return found;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        private static readonly List<CircleCollider2D> All = new List<CircleCollider2D>();
        private static readonly HashSet<(CircleCollider2D, CircleCollider2D)> Touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        public float radius = 0.5f;

        static CircleCollider2D() { Player.FrameSystems += Step; }

        public CircleCollider2D() { All.Add(this); }

        private bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

        /// <summary>The physics step: a pair that starts to overlap calls OnTriggerEnter2D on the
        /// scripts of both objects.</summary>
        private static void Step(float dt)
        {
            // Unlike Unity, neither OnTriggerStay2D nor OnTriggerExit2D is sent, and neither
            // object needs a Rigidbody2D.
            All.RemoveAll(c => c.destroyed);
            List<CircleCollider2D> live = All.FindAll(c => c.Live);
            foreach (var pair in new List<(CircleCollider2D, CircleCollider2D)>(Touching))
            {
                if (!pair.Item1.Live || !pair.Item2.Live || !Overlap(pair.Item1, pair.Item2)) Touching.Remove(pair);
            }
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    CircleCollider2D a = live[i], b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || Touching.Contains((a, b)) || !Overlap(a, b)) continue;
                    Touching.Add((a, b));
                    Notify(a, b);
                    Notify(b, a);
                }
            }
        }

        private static bool Overlap(CircleCollider2D a, CircleCollider2D b)
        {
            Vector3 d = a.transform.TransformPoint(a.offset) - b.transform.TransformPoint(b.offset);
            d.z = 0;
            return d.magnitude < a.WorldRadius + b.WorldRadius;
        }

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        private static void Notify(CircleCollider2D target, CircleCollider2D other)
        {
            foreach (Component c in target.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour m && Player.Live(m)) Player.Call(m, "OnTriggerEnter2D", other);
            }
        }
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> All = new List<Camera>();
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Rect rect = new Rect(0, 0, 1, 1);
        private float aspectValue = -1;
        private Matrix4x4? customProjection;

        public Camera() { All.Add(this); }

        public static Camera[] allCameras
        {
            get
            {
                All.RemoveAll(c => c.destroyed);
                return All.FindAll(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            }
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public float aspect
        {
            get { return aspectValue > 0 ? aspectValue : (Screen.width * rect.width) / (Screen.height * rect.height); }
            set { aspectValue = value; }
        }

        public Matrix4x4 projectionMatrix
        {
            get { return customProjection ?? Orthographic(); }
            set { customProjection = value; }
        }

        public void ResetProjectionMatrix() { customProjection = null; }

        private Matrix4x4 Orthographic()
        {
            Matrix4x4 m = new Matrix4x4();
            m[0, 0] = 1f / (orthographicSize * aspect);
            m[1, 1] = 1f / orthographicSize;
            m[2, 2] = -2f / (farClipPlane - nearClipPlane);
            m[2, 3] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
            m[3, 3] = 1;
            return m;
        }

        /// <summary>Draws nothing.</summary>
        public void Render() { }

        /// <summary>
        /// Always builds an orthographic ray, whatever orthographic holds, and ignores rect; unlike
        /// Unity, the ray starts at the camera's own z rather than on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 screen)
        {
            float x = (screen.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
            float y = (screen.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return new Ray(transform.position + new Vector3(x, y, 0), Vector3.forward);
        }
    }
}
