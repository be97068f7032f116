// Stands in for Unity's script attributes and the small enums the code names.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// Only HideInInspector is defined here, while Unity's HideFlags has more members; this one
    /// keeps Unity's value of 2.
    /// </summary>
    public enum HideFlags { HideInInspector = 2 }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, XBOX360, PS3, Android,
        NaCl, LinuxPlayer, FlashPlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, WP8Player, BB10Player
    }

    public enum SystemLanguage { English = 10 }
}
