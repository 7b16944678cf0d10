// Stand-in for the Unity engine (not the engine itself): the engine's own components, sprites and
// sounds. There is no renderer or speaker: images and sounds are blank named placeholders, and a
// sound that plays unmuted writes its name on standard output.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// There are no animations to play: a trigger sets nothing in motion.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name)
        {
        }
    }

    /// <summary>
    /// The speaker's stand-in: a sound played while not muted writes its clip's name on standard
    /// output.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            Sound(clip);
        }

        public void Play()
        {
            isPlaying = true;
            Sound(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        void Sound(AudioClip sound)
        {
            if (!mute && sound != null)
                Console.WriteLine("sound: " + sound.name);
        }
    }

    /// <summary>
    /// Plays when its object becomes active and is alive until its duration of game time has
    /// passed.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 1f;
        float startedAt = float.NegativeInfinity;

        internal override void OnActivated()
        {
            startedAt = Time.time;
        }

        public bool IsAlive(bool withChildren)
        {
            return Time.time - startedAt < duration;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
