// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text and its UI kind TextMeshProUGUI, a Graphic
// that keeps its text and colour (nothing is drawn).
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
