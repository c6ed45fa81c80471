// Stand-in for Unity's UI components: what the scripts read and set on them.
namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
