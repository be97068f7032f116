/*
 * Item data subtype with an empty body that relies wholly on ItemData.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class PromoData : ItemData
{
}
