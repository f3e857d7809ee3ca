// Stand-in for the Unity engine's built-in components and assets (not Unity itself): they keep the
// state the scripts set (which clip plays, what is enabled) and draw or sound nothing.
using System;

namespace UnityEngine
{
    public class AnimationClip : Object { }
    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class GUISkin : Object { }

    public enum WrapMode { Default, Once, Loop }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        /// <summary>The name of the clip playing, or null.</summary>
        public string playing;

        public void Play() { playing = clip == null ? null : clip.name; }
        /// <summary>
        /// Here any name is recorded as playing, even one with no clip, unlike Unity, whose
        /// Animation.Play returns false and plays nothing when no clip has that name.
        /// </summary>
        public void Play(string animation) { playing = animation; }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Canvas : Behaviour { }
    public class Camera : Behaviour { }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Collision(GameObject other) { gameObject = other; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public enum KeyCode { A, D, S, W, Space, Escape }

    public enum ScreenOrientation { Portrait, LandscapeLeft }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Scrollbar : Behaviour
    {
        public float size;
    }
}
