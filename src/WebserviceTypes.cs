/*
 * Holds the energy request and response shapes and fills objects from JSON by reflection.
 * MapProperties parses the text, walks the public instance fields, and copies each matching JSON
 * value into its field, recursing into nested objects and arrays by re-serializing each child.
 */
using System;
using System.Reflection;
using LitJson;
using UnityEngine;

#region webservice return types

public class GetEnergyResponse
{
  public float energy;
 
}

public class SetEnergyRequest
{
  public float energy;
  public SetEnergyRequest(float energy)
  {
    this.energy = energy;
  }

}


#endregion

#region JsonMapper

public class JSonMapper
{
  private const BindingFlags FLAGS =
         BindingFlags.Public | BindingFlags.Instance;
  
  public static void MapProperties(System.Object obj, string json)
  {
    JsonData jsonObject = JSonManager.ToObject<JsonData>(json);
    FieldInfo[] fields = obj.GetType().GetFields(FLAGS);

    foreach(FieldInfo field in fields)
    {
      // Fields with no matching key are skipped and keep their current values.
      JsonData child = jsonObject.ContainsKey(field.Name) ? jsonObject[field.Name] : null;
      if(child == null)
          continue;

      if(child.IsString)
        field.SetValue(obj, (string)child);
      else if(child.IsInt)
        field.SetValue(obj, (int)child);
      else if(child.IsDouble)
        field.SetValue(obj, (float)child);
      else if(child.IsBoolean)
        field.SetValue(obj, (bool)child);
      else if(child.IsObject)
      {
        // Reuses an existing nested instance, otherwise builds one with the parameterless
        // constructor, so the field type needs a public one.
        System.Object childObject = field.GetValue(obj);
        if (childObject == null)
          childObject = field.FieldType.GetConstructor(Type.EmptyTypes).Invoke(null); 
     
        if (childObject == null)
          Debug.LogWarning("Couldn't create a new instasnce of type '" + field.FieldType + "' for the property '" + field.Name + "' on the instance '" + obj + "' during json reflexion.");
        
        MapProperties(childObject, jsonObject[field.Name].ToJson());
        field.SetValue(obj, childObject);
      }
      else if (child.IsArray)
      {
        // Builds a fresh array of the element type with one default-constructed element per JSON
        // item, each filled recursively, so a three-item JSON array yields a three-element array.
        Array list = Array.CreateInstance(field.FieldType.GetElementType(), child.Count);
        for (int i = 0; i < child.Count; i++)
        {
          object childArrayObject = field.FieldType.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(null);
          MapProperties(childArrayObject, child[i].ToJson());
          list.SetValue(childArrayObject, i);
        }
        field.SetValue(obj, list);
      }
      else if(child.IsLong)
        field.SetValue(obj, (long)child);

   
    }

  }


}
#endregion
