/*
 * Item data subtype that adds no members to ItemData.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class JumpData : ItemData
{

}
