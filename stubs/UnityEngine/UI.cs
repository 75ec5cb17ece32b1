// Stand-in for the engine's UI components (UnityEngine.UI) and two namespaces the scripts only
// name by `using` (UnityEngine.SceneManagement, UnityEngine.EventSystems): plain state.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour { }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Keeps the namespace that the scripts name by `using`.</summary>
    public struct Scene { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Keeps the namespace that the scripts name by `using`.</summary>
    public class EventSystem : MonoBehaviour { }
}
