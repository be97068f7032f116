/*
 * Marker attribute for classes; it carries no data.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class RegisterableAttribute : Attribute
{
	public RegisterableAttribute()
	{
	}
}
