/*
 * Declares an achievement holding one serialized, inspector-editable total absorption float.
 */
using UnityEngine;

[AdvancedInspector]
public class AbsorptionAchievement : AchievementBase {

    [SerializeField]
    [Inspect]
   private  float totalAbsorption;

   public override void Update()
    {
    }
}
