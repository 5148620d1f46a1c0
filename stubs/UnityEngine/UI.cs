// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events), written for
// running the game's scripts without Unity. Nothing is drawn; the console's `look` prints the texts and images.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
    }

    public class Outline : MonoBehaviour
    {
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 velocity;

        public void StopMovement() => velocity = Vector2.zero;
    }

    /// <summary>With PreferredSize, sets the RectTransform's width from the text, a fixed width per character.</summary>
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public const float characterWidth = 30f;
        public FitMode horizontalFit;

        void LateUpdate()
        {
            var rect = GetComponent<RectTransform>();
            int characters = horizontalFit == FitMode.PreferredSize ? GetComponent<Text>().text.Length : 0;
            rect.offsetMax = new Vector2(rect.offsetMin.x + characters * characterWidth, rect.offsetMax.y);
        }
    }
}
