// Stand-in for TextMesh Pro (TMPro): a text on screen is its string and its colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
