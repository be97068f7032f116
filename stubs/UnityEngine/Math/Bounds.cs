// Stand-in for UnityEngine.Bounds: only named as a type (VariableBehaviour.cs).
namespace UnityEngine
{
    public struct Bounds
    {
    }
}
