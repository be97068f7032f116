/*
 * Item data subtype that declares no members beyond those of ItemData.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class ProjectileData : ItemData
{

}
