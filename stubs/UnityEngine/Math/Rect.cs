// Stand-in for UnityEngine.Rect: screen rectangle.
namespace UnityEngine
{
    public struct Rect
    {
        /// <summary>
        /// Public fields here, unlike Unity's properties.
        /// </summary>
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Overlaps(Rect o) => o.x + o.width > x && o.x < x + width && o.y + o.height > y && o.y < y + height;
    }
}
