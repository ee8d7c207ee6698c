// Stand-in for the Unity engine's animation, sound, camera, IMGUI, UI and art types (not Unity): state
// only, with draws, buttons and one-shot sounds written to Engine.Log. Nothing is rendered or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationClip : Object { }

    /// <summary>enabled: the clip is playing.</summary>
    public class AnimationState
    {
        public string name;
        public WrapMode wrapMode;
        public int layer;
        public bool enabled;
    }

    /// <summary>Clips play until stopped (plain); playing one stops the others of its layer.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public bool isPlaying => states.Values.Any(s => s.enabled);

        public bool Play(string animation)
        {
            var state = this[animation];
            foreach (var other in states.Values.Where(s => s.layer == state.layer)) other.enabled = false;
            return state.enabled = true;
        }

        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void Stop(string name) => this[name].enabled = false;
        public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.enabled;
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Log.Add("sound " + clip?.name);
    }

    public class Camera : Behaviour
    {
        Matrix4x4? projection;
        public float fieldOfView = 60;

        /// <summary>Until set: the perspective of fieldOfView and the screen's aspect, near 0.3, far 1000.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (projection is Matrix4x4 set) return set;
                float f = 1 / System.MathF.Tan(fieldOfView * System.MathF.PI / 360), near = 0.3f, far = 1000;
                return Matrix4x4.Rows(new Vector4(f * Screen.height / Screen.width, 0, 0, 0), new Vector4(0, f, 0, 0),
                    new Vector4(0, 0, -(far + near) / (far - near), -2 * far * near / (far - near)), new Vector4(0, 0, -1, 0));
            }
            set => projection = value;
        }

        /// <summary>World to camera space, z negated as in Unity.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                var t = transform;
                Vector3 right = t.rotation * new Vector3(1, 0, 0), up = t.rotation * Vector3.up, back = -t.forward;
                Vector4 Row(Vector3 axis) => new Vector4(axis.x, axis.y, axis.z, -Vector3.Dot(axis, t.position));
                return Matrix4x4.Rows(Row(right), Row(up), Row(back), new Vector4(0, 0, 0, 1));
            }
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) => Engine.Log.Add("draw " + image?.name + " " + position);

        /// <summary>True once for a queued click inside the rect.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.Log.Add("button " + style.normal.background?.name + " " + position);
            return Engine.TakeClick(position);
        }
    }

    /// <summary>The GUI event of an OnGUI call: the stand-in makes one call a frame, its repaint.</summary>
    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type => EventType.Repaint;
    }

    public enum EventType { Repaint = 7 }

    public class CharacterController : Component { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class ParticleEmitter : Component { }

    public class GUIText : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}
