// Stand-in for the Unity engine: its UI text, and two namespaces that UpdateAndSell.cs names and
// calls nothing in.
namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement { public static class SceneManager { } }

// The ad service is not rebuilt.
namespace UnityEngine.Advertisements { public static class Advertisement { } }
