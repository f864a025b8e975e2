// Stand-in for Unity's UI Slider: only the value it shows.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
