// Stands in for Unity so that the scripts can run here: camera, animation, sprites, sound, UI text and
// images, timelines and scene loading, each doing its work in plain terms (nothing is drawn or heard).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        // An orthographic camera of Unity's default size 5 on a 16:9 screen.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            // Unlike Unity, the camera's own size, aspect and rotation are ignored here.
            return new Vector3((position.x - eye.x) / (10f * 16f / 9f) + 0.5f, (position.y - eye.y) / 10f + 0.5f, position.z - eye.z);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays for its clip's length; a new clip stops what was playing.
    public class AudioSource : Behaviour
    {
        private AudioClip current;
        private float endsAt;

        public AudioClip clip
        {
            get
            {
                return current;
            }
            set
            {
                if (value != current)
                {
                    endsAt = 0f;
                }
                current = value;
            }
        }

        public bool isPlaying => Time.time < endsAt;

        public void Play() => endsAt = Time.time + (current ? current.length : 0f);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Playables
{
    public class PlayableAsset : Object
    {
        public double duration;
    }

    public enum PlayState
    {
        Paused,
        Playing
    }

    // Plays its asset for the asset's duration; with playOnAwake, from the first time its object is active.
    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;
        public bool playOnAwake = true;
        private bool awake;
        private float endsAt;

        public double duration => playableAsset ? playableAsset.duration : 0d;
        public PlayState state => Time.time < endsAt ? PlayState.Playing : PlayState.Paused;

        public void Play()
        {
            if (state != PlayState.Playing)
            {
                endsAt = Time.time + (float)duration;
            }
        }

        internal override void Changed(bool active)
        {
            if (active && playOnAwake && !awake)
            {
                Play();
            }
            awake |= active;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Clears the objects and builds the scene that the host registered under that name.
        public static void LoadScene(string sceneName)
        {
            // Unlike Unity, which loads the scene in the next frame, this builds it before
            // returning.
            Host.objects.Clear();
            Physics2D.Clear();
            Host.loading = true;
            Host.scenes[sceneName]();
            Host.loading = false;
            Host.Sync();
        }
    }
}
