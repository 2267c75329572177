// Stand-in for Unity's text components (TextMesh, GUIText): they keep their text and colour; nothing is drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "Hello World";
        public Color color = Color.white;
    }

    // GUIText left Unity in 2019.3; the game's files still use it.
    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Vector2 pixelOffset;
    }
}
