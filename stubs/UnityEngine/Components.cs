// A plain stand-in for the Unity engine and its UI, event system, TextMeshPro and Cinemachine packages,
// not those: the components that the game's scripts use. Sound, animation, particles and the camera
// are not rendered; they keep the state that the scripts set.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying, which stays true until Stop, unlike Unity, where it also turns
        /// false once a clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// SetTrigger does nothing here, unlike Unity, which sets the trigger parameter on the
        /// animator's controller.
        /// </summary>
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        MinMaxGradient startColor;

        public MainModule main => new MainModule(this);

        /// <summary>
        /// Play does nothing here, unlike Unity, which starts emitting particles.
        /// </summary>
        public void Play() { }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }

            public MinMaxGradient(Color min, Color max)
            {
                colorMin = min;
                colorMax = max;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerDrag { get; set; }
        public Vector2 delta { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineComponentBase : Behaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
    }

    public class CinemachineVirtualCamera : Behaviour
    {
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }
}
