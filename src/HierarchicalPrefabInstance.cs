/*
 * Sits on a prefab that holds nested prefabs and keeps its compiled version, the same prefab with
 * the nested ones built in; that version is what gets instantiated in its place.
 */
using UnityEngine;

public class HierarchicalPrefabInstance : MonoBehaviour
{
    [SerializeField]
    private GameObject m_rCompiledPrefab;

    public GameObject InstantiateCompiledVersion()
    {
        return (GameObject)Instantiate(m_rCompiledPrefab);
    }

    public GameObject InstantiateCompiledVersion(Vector3 a_f3Position, Quaternion a_oRotation)
    {
        return (GameObject)Instantiate(m_rCompiledPrefab, a_f3Position, a_oRotation);
    }
}
