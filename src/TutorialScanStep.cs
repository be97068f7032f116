/*
 * Serializable, expandable type with a parameterless constructor and a resolveStep method.
 */
using UnityEngine;
using System;

[Serializable]
[Expandable]
public class TutorialScanStep
{
	public TutorialScanStep(){}
	
	public void resolveStep()
	{
	}
}
