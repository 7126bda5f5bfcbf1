// Stand-in for the Unity engine's UI: texts, images and buttons.
using System;

namespace UnityEngine.UI;

public class Text : Component
{
    public string text = "";
    // The code sets it only as a Color32.
    public Color32 color;
}

public class Image : Component
{
    public Sprite sprite;
}

public class Button : Component
{
    public Image image = new Image();
    // Host side: the handler the scene wires to a press.
    public Action onClick;
}
