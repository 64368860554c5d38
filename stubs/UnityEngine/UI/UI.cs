// Заглушка движка Unity (stand-in for the Unity engine): UnityEngine.UI.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public enum Type
        {
            Sliced,
            Tiled
        }
        public Sprite sprite;
        public Color color = Color.white;
        public Type type;
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Slider : MonoBehaviour
    {
        float sliderValue;
        public float maxValue = 1;

        // Ползунок не выходит за пределы 0..maxValue
        public float value
        {
            get { return System.Math.Clamp(sliderValue, 0, maxValue); }
            // Clamped only when read, with the minimum fixed at 0; Unity clamps on set and has a
            // minValue.
            set { sliderValue = value; }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }
}
