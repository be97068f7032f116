/*
 * Instantiates prefabs, routing any prefab that carries a HierarchicalPrefabInstance component
 * through that component's InstantiateCompiledVersion so that nested prefabs are built, and
 * otherwise falling back to a plain Unity clone.
 */
using UnityEngine;

/// <summary>
/// Workaround for nested prefab instantiations not working in windows webplayer.
/// Use this object to instantiate prefabs with nested prefabs within themselves.
/// </summary>
public static class HierarchicalPrefabUtility
{
    #region Methods

    public static GameObject Instantiate(GameObject a_rPrefabGameObject)
    {
        // The warning hook has an empty body, so only the component lookup decides which path
        // runs.
        DisplayCompilationNotUpToDateWarningIfNeeded(a_rPrefabGameObject.name);

        HierarchicalPrefabInstance rPrefab = a_rPrefabGameObject.GetComponent<HierarchicalPrefabInstance>();

        if(rPrefab != null)
        {
            return (rPrefab.InstantiateCompiledVersion());
        }
        else
        {
            return(GameObject.Instantiate(a_rPrefabGameObject) as GameObject);
        }
    }

    /// <summary>
    /// Matches the overload above, except that position and rotation pass unchanged to whichever
    /// path is taken.
    /// </summary>
    public static GameObject Instantiate(GameObject a_rPrefabGameObject, Vector3 a_f3Position, Quaternion a_oRotation)
    {
        DisplayCompilationNotUpToDateWarningIfNeeded(a_rPrefabGameObject.name);

        HierarchicalPrefabInstance rPrefab = a_rPrefabGameObject.GetComponent<HierarchicalPrefabInstance>();

        if(rPrefab != null)
        {
            return (rPrefab.InstantiateCompiledVersion(a_f3Position, a_oRotation));
        }
        else
        {
            return (GameObject.Instantiate(a_rPrefabGameObject, a_f3Position, a_oRotation) as GameObject);
        }
    }

    /// <summary>
    /// The body is empty, so callers get no output or side effect from it.
    /// </summary>
    private static void DisplayCompilationNotUpToDateWarningIfNeeded(string name)
    {
    }

    #endregion
}
