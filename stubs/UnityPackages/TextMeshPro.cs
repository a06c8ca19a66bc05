// Stand-in for the TextMesh Pro package's text component (compiled with src, beside the package files in src/TMPro):
// it keeps its text and raises the text-changed event; nothing is drawn.
using System;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object { }

    public class TextMeshProUGUI : Graphic
    {
        private string content = "";

        public string text
        {
            get { return content; }
            set
            {
                if (content == value) return;
                content = value;
                TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
            }
        }

        public TextRenderFlags renderMode { get; set; } = TextRenderFlags.Render;

        public void ForceMeshUpdate() { }
    }

    public class FastAction<A>
    {
        private event Action<A> handlers;
        public void Add(Action<A> handler) { handlers += handler; }
        public void Remove(Action<A> handler) { handlers -= handler; }
        public void Call(A argument) { handlers?.Invoke(argument); }
    }

    public static class TMPro_EventManager
    {
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }
}
