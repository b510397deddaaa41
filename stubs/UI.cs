// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): Text with
// a virtual text, Image, Button with its onClick event, GraphicRaycaster and EventSystem. There is no
// layout: while a raycaster is on, the whole screen counts as UI.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        Material ownMaterial;

        public Material material
        {
            get
            {
                if (ownMaterial == null)
                    ownMaterial = new Material((Shader)null);
                return ownMaterial;
            }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Image : Graphic
    {
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A click on the button.
        /// </summary>
        void Press()
        {
            // Only interactable is checked here; Unity's Button also ignores a press while the
            // button or its object is inactive.
            if (interactable)
                onClick.Invoke();
        }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            UI.GraphicRaycaster raycaster = (UI.GraphicRaycaster)Object.FindObjectOfType(typeof(UI.GraphicRaycaster));
            // The mouse never counts here, only a touch with this fingerId, whereas Unity also
            // answers for the mouse pointer.
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == pointerId && raycaster != null && raycaster.enabled)
                    return true;
            }
            return false;
        }
    }
}
