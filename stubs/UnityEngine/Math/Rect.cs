// Stand-in for Unity's UnityEngine.Rect (math): x/y/width/height with xMin/xMax/yMin/yMax edges.
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        public float xMin { get => x; set { float oldMax = xMax; x = value; width = oldMax - value; } }
        public float yMin { get => y; set { float oldMax = yMax; y = value; height = oldMax - value; } }
        public float xMax { get => x + width; set => width = value - x; }
        public float yMax { get => y + height; set => height = value - y; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
    }
}
