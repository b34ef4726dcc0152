// Stand-in for Unity's UI package (Unity is not available here): the components hold their values;
// nothing is drawn. Button and Toggle carry no click handling: the host calls the scripts' methods.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour { }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(1280, 720);
        public float referencePixelsPerUnit = 100;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Scenes load at the frame's end through the builder the host registered.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Player.RequestScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Player.RequestScene(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = Player.ActiveScene }; }
    }
}
