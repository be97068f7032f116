/*
 * Wraps LitJson's mapper so that all reading goes through a lenient JsonReader, one that accepts
 * comments and single-quoted strings. Both typed readers also set SkipNonMembers. Writing uses the
 * mapper's default settings.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// Extended Json Class.
/// Dependencies: litjson.
/// </summary>
public class JSonManager
{
	/// <summary>
	/// Convert the specified json to an object.
	/// </summary>
	/// <param name="json">Json.</param>
	public static T ToObject<T>(string json) where T:new()
	{
		// The new() constraint matches the mapper's need to construct T, so T must have a
		// parameterless constructor.
		return LitJson.JsonMapper.ToObject<T>(new JsonReader(json) { AllowComments = true, AllowSingleQuotedStrings = true, SkipNonMembers = true });
	}

	/// <summary>
	/// Convert the specified json to an object of the specified type.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="json">Json.</param>
	public static object ToObject(Type type, string json)
	{
        // Same reader settings as the generic overload (they are JsonReader's defaults), for callers
        // that know the type only at run time, as Profile.GetValue does.
        return LitJson.JsonMapper.ToObject(json, type);
	}

	/// <summary>
	/// Convert json string to JsonData class.
	/// </summary>
	/// <param name="json">Json.</param>
	public static JsonData ToData(string json)
	{
		// There is no target type to match members against, so SkipNonMembers is not set here.
		return LitJson.JsonMapper.ToObject(new JsonReader(json) { AllowComments = true, AllowSingleQuotedStrings = true });
	}

	/// <summary>
	/// Converts a provided object to Json.
	/// </summary>
	/// <returns>The json.</returns>
	/// <param name="obj">Object.</param>
	public static string ToJSon(object obj)
	{
		return LitJson.JsonMapper.ToJson(obj);
	}
}
