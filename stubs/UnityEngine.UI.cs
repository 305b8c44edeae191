// Stand-in for Unity's UI components: the fields that the scripts set, with nothing drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color;
        public Sprite sprite;
        public float fillAmount;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
