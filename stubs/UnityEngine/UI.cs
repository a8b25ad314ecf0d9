// Stand-in for the Unity engine (not Unity): UI state, selection and clicks, events, scene loading,
// mixer snapshots and the post-processing profile, kept as plain state.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>The colour the last cross-fade goes to.</summary>
        internal Color fadeColor = Color.white;
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => fadeColor = targetColor;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic { }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    /// <summary>Holds the selected object; Vertical moves the selection between buttons, Submit clicks.</summary>
    public class EventSystem : MonoBehaviour
    {
        public GameObject firstSelectedGameObject;
        GameObject selected;
        bool moved;

        void Start()
        {
            if (firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
            foreach (ISelectHandler h in selected.components.OfType<ISelectHandler>().ToList()) h.OnSelect(new BaseEventData());
        }

        void Update()
        {
            GameObject from = selected;
            float v = Input.GetAxis("Vertical");
            if (from != null && !moved && Mathf.Abs(v) > 0.5f)
            {
                // The nearest button above (up) or below (down) the selected one.
                float y = from.transform.position.y;
                UI.Button next = FindObjectsOfType<UI.Button>()
                    .Where(b => (b.transform.position.y - y) * v > 0)
                    .OrderBy(b => Mathf.Abs(b.transform.position.y - y)).FirstOrDefault();
                if (next) SetSelectedGameObject(next.gameObject);
            }
            moved = Mathf.Abs(v) > 0.5f;
            if (selected != null && Input.GetButtonDown("Submit"))
                selected.GetComponent<UI.Button>()?.onClick.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene listed under buildIndex replaces this one at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        internal static AudioMixerSnapshot current;
        public void TransitionTo(float timeToReach) => current = this;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class FloatParameter
    {
        public float value;
    }

    public class PostProcessEffectSettings : Object { }

    public class ChromaticAberration : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class PostProcessProfile : Object
    {
        List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T GetSetting<T>() where T : PostProcessEffectSettings, new()
        {
            T setting = settings.OfType<T>().FirstOrDefault();
            if (setting == null) settings.Add(setting = new T());
            return setting;
        }
    }
}
