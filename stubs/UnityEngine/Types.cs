// Stand-in for the Unity engine's vectors, physics, animation, sound and UI, which these machines
// lack: plain values that the scripts set and the host reads back. No drawing, no sound output,
// no gravity, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // Changes the velocity (mass 1); each frame moves the transform by the velocity.
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    /// <summary>
    /// Unity's Collider2D has no size; here every collider is a box that localScale does not scale,
    /// unlike Unity's BoxCollider2D.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        // A box of this size round the object's position.
        internal bool Overlaps(Collider2D other) =>
            Math.Abs(transform.position.x - other.transform.position.x) * 2 < size.x + other.size.x &&
            Math.Abs(transform.position.y - other.transform.position.y) * 2 < size.y + other.size.y;
    }

    /// <summary>
    /// Any parameter name is stored here; Unity's Animator logs a warning for a name it has no
    /// parameter for.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Animation : Behaviour
    {
        string played;

        public void Play(string animation) => played = animation;
        public bool IsPlaying(string name) => played == name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public int oneShotsPlayed;

        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShotsPlayed++;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
    }

    // Blank placeholders: no sound, no art.
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => gameObject.activeInHierarchy && enabled;
    }
}

namespace UnityEngine.UI
{
    public class Image : EventSystems.UIBehaviour
    {
        public Sprite sprite;
    }

    public class Text : EventSystems.UIBehaviour
    {
        public string text;
    }
}
