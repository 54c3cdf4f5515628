// A plain stand-in for the Unity engine, not Unity itself: sprites, textures, sound and the
// immediate-mode GUI hold their values and draw nothing; Host.Drawn lists what the GUI drew.
namespace UnityEngine
{
    /// <summary>Missing art: a blank sprite, known by its name only.</summary>
    public class Sprite : Object { }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class GUIContent
    {
        public readonly Texture2D image;

        public GUIContent(Texture2D image) { this.image = image; }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) => Host.GuiControl(position, text, null);

        public static bool Button(Rect position, GUIContent content) => Host.GuiControl(position, null, content.image);

        public static void Label(Rect position, string text) => Host.GuiControl(position, text, null);
    }
}
