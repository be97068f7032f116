// Stand-in for UnityEngine.Color32: RGBA byte colour.
namespace UnityEngine
{
    public struct Color32
    {
        public byte r, g, b, a;
    }
}
