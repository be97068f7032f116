/*
 * Serializable containers that hold a nested prefab's object references and a list of property
 * modifications, each recording a target, property path, value and transform details, so that
 * Unity saves them with the owning asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class NestedPrefabData
{
    #region Members

    /// <summary>
    /// SerializeField keeps these private references in the saved data.
    /// </summary>
    [SerializeField]
    private GameObject m_rLastModifiedNestedPrefab;

    [SerializeField]
    private UnityEngine.Object m_rPrefabObject;

    [SerializeField]
    public NestedPrefabPropertyModifications m_oPropertyModificationsFromPrefab = new NestedPrefabPropertyModifications();
    
    #endregion
}

[Serializable]
public class NestedPrefabPropertyModification
{
    public UnityEngine.Object   objectReference;
    public string               propertyPath;
    public UnityEngine.Object   target;
    /// <summary>
    /// Values are stored as strings whatever the property's type.
    /// </summary>
    public string               value;
    public bool                 isRootTransform;
    public UnityEngine.Object   targetTransformPrefabObject;
}

[Serializable]
public class NestedPrefabPropertyModifications
{
    [SerializeField]
    private List<NestedPrefabPropertyModification> m_oNestedPrefabPropertyModifications = new List<NestedPrefabPropertyModification>();
    /// <summary>
    /// Returns the stored list itself rather than a copy, so callers edit the saved modifications
    /// directly.
    /// </summary>
    public List<NestedPrefabPropertyModification> NestedPrefabPropertyModificationsList    { get { return m_oNestedPrefabPropertyModifications; } }
}
