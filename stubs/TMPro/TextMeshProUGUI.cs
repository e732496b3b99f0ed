// Stands in for TextMeshPro (Unity's text package): a UI text that holds its text and colour;
// nothing is drawn.
using UnityEngine;

namespace TMPro
{
    [RequireComponent(typeof(RectTransform))]
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        public void SetText(string sourceText) { text = sourceText; }
    }
}
