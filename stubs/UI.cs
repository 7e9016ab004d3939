// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems, and
// CanvasGroup): texts, images and buttons keep the state the game sets; a click selects the button
// and calls its listeners. Nothing is drawn. Not Unity's code: written from the game's use.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; } = new EventSystem();

        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public int resizeTextMaxSize = 40;
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced
        }

        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
    }

    public class Shadow : Behaviour
    {
        public Vector2 effectDistance;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Selects the button, then calls its listeners where it is interactable and active.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            EventSystem.current.currentSelectedGameObject = gameObject;
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }
}
