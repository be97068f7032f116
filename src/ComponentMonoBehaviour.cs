/*
 * Base for MonoBehaviour sub-components that record an owning behaviour and can be deep-copied
 * onto a GameObject or destroyed together with nested components. Copying works by reflection:
 * CopyObject picks a strategy by runtime type and hands lists, nested components and plain classes
 * to CopyList, CopyComponent and CopyClass, which call CopyObject again for every element or
 * field. Erase walks the same fields to destroy nested components before destroying itself.
 */
using System;
using System.Reflection;
using System.Collections;
using UnityEngine;

[AdvancedInspector]
public abstract class ComponentMonoBehaviour : MonoBehaviour  {
    // Public Variables
    public MonoBehaviour Owner { 
        get {
            return owner;
        }
        // Null is ignored, so an owner can't be cleared through this property; assigning null
        // keeps the previous owner.
        set {
            if (value != null) {
                owner = value;
            }
        }
    }

#pragma warning disable
    // Hidden Variables
    [SerializeField]
    private MonoBehaviour owner;
#pragma warning restore

    protected virtual void Reset() {
        // Reset runs when the component is added or reset in the editor, so new instances start
        // hidden from the Inspector.
        hideFlags = HideFlags.HideInInspector;
    }
    /// <summary>
    /// Erases the specified component.
    /// </summary>
    public void Erase() {
        // Reads every instance field, public and non-public, and erases depth first only the
        // components whose Owner equals this component's Owner.
        FieldInfo[] fields = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance |
                                                 BindingFlags.Public | BindingFlags.FlattenHierarchy);
        foreach (FieldInfo f in fields) {
            object value = f.GetValue(this);
            if (value is ComponentMonoBehaviour) {
                ComponentMonoBehaviour b = value as ComponentMonoBehaviour;
                if(b.Owner == Owner) { 
                    b.Erase();
                }
            }
        }
        // Passing true allows destroying the component even when it lives on an asset.
        DestroyImmediate(this, true);
    }
    /// <summary>
    /// Instantiates the specified component.
    /// </summary>
    public ComponentMonoBehaviour Instantiate() {
        // Copies onto this component's own GameObject and keeps the current Owner.
        return Instantiate(gameObject, Owner);
    }
    /// <summary>
    /// Instantiates the specified component.
    /// </summary>
    /// <param name="owner">[Optional] The component responsible for the instantiation.</param>
    public ComponentMonoBehaviour Instantiate(MonoBehaviour owner) {
        return Instantiate(gameObject, owner);
    }
    /// <summary>
    /// Instantiates the specified component.
    /// </summary>
    /// <param name="go">The game object.</param>
    /// <param name="owner">[Optional] The component responsible for the instantiation.</param>
    public ComponentMonoBehaviour Instantiate(GameObject go, MonoBehaviour owner) {
        
        ComponentMonoBehaviour clone = CopyObject(go, owner, this) as ComponentMonoBehaviour;

        return clone;
    }

    /// <summary>
    /// Performs a Deep Copy of an object and all of it's serializable fields.
    /// </summary>
    /// <returns>The Deep Copy of the specified object.</returns>
    /// <param name="original">The original object.</param>
    public static object CopyObject(GameObject go, MonoBehaviour owner, object original) {
        if (original == null)
            return null;

        Type t = original.GetType();

        if (t == typeof(string)) {
            // string.Clone returns the same instance, so strings end up shared, which is harmless
            // since they are immutable.
            return ((string)original).Clone();
        } else if (t.Namespace == "System") {
// Static Classes and more all fall here.
            return original;
        } else if (typeof(IList).IsAssignableFrom(t)) {
            return CopyList(go, owner, original as IList);
        } else if (typeof(ComponentMonoBehaviour).IsAssignableFrom(t)) {
            return CopyComponent(go, owner, original as ComponentMonoBehaviour);
        } else if (typeof(Component).IsAssignableFrom(t)) {
// This should not be any components other than ComponentMonoBehavours.
// ComponentMonoBehaviours cannot internally link to any components: they must be outside of their owning GameObject.
// ComponentMonoBehaviours don't add components to GameObjects by default, so any others found are probably misc.
            return null;
        } else if (typeof(ScriptableObject).IsAssignableFrom(t)) {
            // Each ScriptableObject gets its own duplicate, so the clone doesn't share it with the
            // original.
            return UnityEngine.Object.Instantiate((ScriptableObject)original);
        } else if (typeof(UnityEngine.Object).IsAssignableFrom(t)) {
// This should stop all assets and internal Unity Objects.
            return original;
        } else if (t.IsClass) {
            return CopyClass(go, owner, original);
        } else {
            // Structs and other value types are returned boxed; FieldInfo.SetValue stores a copy.
            return original;
        }
    }
    private static IList CopyList(GameObject go, MonoBehaviour owner, IList original) {
        IList list;
        Type t = original.GetType();

        if (t.IsArray) {
            // Arrays keep the original's element type and length; other lists come from their
            // parameterless constructor.
            list = (IList)Array.CreateInstance(t.GetElementType(), original.Count);
        } else {
            list = Activator.CreateInstance(t) as IList;
        }

        for (int iC = 0; iC < original.Count; ++iC) {
            if (t.IsArray) {
                list[iC] = CopyObject(go, owner, original[iC]);
            } else {
                list.Add(CopyObject(go, owner, original[iC]));
            }
        }

        return list;
    }
    private static ComponentMonoBehaviour CopyComponent(GameObject go, MonoBehaviour owner, ComponentMonoBehaviour original) {
        Type t = original.GetType();
        // The new component is added to the target GameObject before its fields are filled.
        ComponentMonoBehaviour clone = go.AddComponent(original.GetType()) as ComponentMonoBehaviour;
        FieldInfo[] fields = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance |
                                         BindingFlags.Public | BindingFlags.FlattenHierarchy);

        foreach (FieldInfo f in fields) {
            // Nested copies get the new clone as their owner, not the outer owner.
            f.SetValue(clone, CopyObject(go, clone, f.GetValue(original)));
        }

        // The owner field is also copied by the loop, so it is overwritten here; if owner is null
        // the setter ignores it and the loop's value stays.
        clone.Owner = owner;

        return clone;
    }
    private static object CopyClass(GameObject go, MonoBehaviour owner, object original) {
        Type t = original.GetType();
        // Requires a public parameterless constructor; Activator.CreateInstance throws otherwise.
        object clone = Activator.CreateInstance(t);
        FieldInfo[] fields = t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance |
                                         BindingFlags.Public | BindingFlags.FlattenHierarchy);

        foreach (FieldInfo f in fields) {
            f.SetValue(clone, CopyObject(go, owner, f.GetValue(original)));
        }

        return clone;
    }
}
