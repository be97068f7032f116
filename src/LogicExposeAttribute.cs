/*
 * Attribute for classes that carries one LogicExposition value, which can be read back through
 * Logic.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class LogicExposeAttribute : Attribute
{
	private LogicExposition logic;

	public LogicExposeAttribute(LogicExposition logic)
	{
		this.logic = logic;
	}

	public LogicExposition Logic
	{
		get
		{
			return logic;
		}
	}
}
