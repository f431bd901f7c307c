// Stand-in for Unity's UI (UnityEngine.UI): the Image and Text that the scripts read and set.
namespace UnityEngine.UI;

public class Image : Component
{
    public Sprite sprite;
    public Color color = new Color(1, 1, 1, 1);
}

public class Text : Component
{
    public string text = "";
    public Color color = new Color(1, 1, 1, 1);
}
