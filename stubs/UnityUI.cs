/*
 * Plain stand-in of Unity's UI, events, event system and scene manager for running the game's
 * scripts without Unity: images and texts keep their state, a UI click reaches the object's
 * IPointerClickHandlers, and scene loads go through EngineHost.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void Invoke()
        {
            foreach (var call in _listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public class EventSystem
    {
        /// <summary>
        /// Always one shared instance here; Unity's current is null while no EventSystem is in the
        /// scene.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>True while the current press is a UI click.</summary>
        public bool IsPointerOverGameObject() => EngineHost.overUI;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        internal override string Describe() => $"sprite={sprite?.name} fill={fillAmount:0.##} alpha={color.a:0.##}";
    }

    public class Text : Graphic
    {
        public string text = "";
        internal override string Describe() => "text=" + text;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
        public bool interactable = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
        internal override void OnCloned() => onClick = new ButtonClickedEvent();
        internal override string Describe() => "interactable=" + interactable;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.QueueLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            EngineHost.asyncLoad = new AsyncOperation { sceneName = sceneName };
        public static Scene GetActiveScene() => new Scene { name = EngineHost.SceneName };
    }
}
