// Stand-in for the Unity engine, not the engine: the built-in components and assets src/ uses, with
// no rendering, animation or sound. Sounds are printed to standard output in place of speakers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        [SerializeField] private float vol = 1;

        public float volume
        {
            get => vol;
            set => vol = Math.Clamp(value, 0, 1);
        }

        public void Play()
        {
            Console.WriteLine("[sound] " + gameObject.name + " plays " + clip?.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("[sound] " + gameObject.name + " one-shot " + oneShot?.name);
        }
    }

    /// <summary>Keeps the last state played and the parameters set; it animates nothing.</summary>
    public class Animator : Component
    {
        private readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public string state { get; private set; }
        public IReadOnlyDictionary<string, object> parameters => values;

        public void Play(string stateName)
        {
            state = stateName;
        }

        /// <summary>
        /// Layer and normalizedTime are ignored in this stub; Unity starts the state at that time
        /// on that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }

        public void SetBool(string parameter, bool value)
        {
            values[parameter] = value;
        }

        public void SetInteger(string parameter, int value)
        {
            values[parameter] = value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Canvas : Component
    {
        public float scaleFactor = 1;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;
        [SerializeField] private float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }

    public class Slider : Component
    {
        [SerializeField] private float current;

        /// <summary>
        /// Clamped to 0 to 1 in this stub, which has no minValue or maxValue; Unity clamps to the
        /// slider's minValue and maxValue, which default to 0 and 1.
        /// </summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, 0, 1);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
        public GameObject pointerDrag;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}
