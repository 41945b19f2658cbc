// Stand-in for Unity UI (UnityEngine.UI): components that hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : MonoBehaviour { }

    public class CanvasScaler : MonoBehaviour
    {
        /// <summary>
        /// Defaults to 720 by 1280 here; Unity's CanvasScaler defaults to 800 by 600.
        /// </summary>
        public Vector2 referenceResolution = new Vector2(720, 1280);
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
