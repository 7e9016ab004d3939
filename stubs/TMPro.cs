// Stand-in for TextMesh Pro (TMPro): a UI text that keeps what the game sets. Not TextMesh Pro's
// code: written from the game's use.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";

        public void SetText(string sourceText) => text = sourceText;
    }
}
