/*
 * At Awake this picks one Combo from Colors and one blend factor. It lerps both the far pair and
 * the near pair with that same factor, so the two colors vary together. It writes the results to
 * every material on the MeshRenderer. Objects without a MeshRenderer keep their colors.
 */
using UnityEngine;
using System.Collections.Generic;
 
[AdvancedInspector]
public class ColorRandomizer : MonoBehaviour
{
	[System.Serializable]
	[Expandable]
	public class Combo
	{
		#region Colors
		[SerializeField]
		Color minFarColor;
		[Inspect]
		public Color MinFarColor
		{
			get	{ return minFarColor; }
			set	{ minFarColor = value; }
		}
 
		[SerializeField]
		Color maxFarColor;
		[Inspect]
		public Color MaxFarColor
		{
			get	{ return maxFarColor; }
			set	{ maxFarColor = value; }
		}
 
		[SerializeField]
		Color minNearColor;
		[Inspect]
		public Color MinNearColor
		{
			get { return minNearColor; }
			set { minNearColor = value; }
		}
 
		[SerializeField]
		Color maxNearColor;
		[Inspect]
		public Color MaxNearColor
		{
			get { return maxNearColor; }
			set { maxNearColor = value; }
		}
		#endregion
	}
 
	[SerializeField]
	List<Combo> colors = new List<Combo>();
	[Inspect]
	public List<Combo> Colors
	{
		get	{ return colors; }
		set	{ colors = value; }
	}
 
	#region Unity
	void Awake()
	{
		var renderer = GetComponent<MeshRenderer>();
		if (renderer == null)
			return;
 
		// Colors must hold at least one Combo. With an empty list, Random.Range(0, 0) returns 0
		// and indexing the list throws.
		var combo = colors[Random.Range(0, colors.Count)];
		var lerp = Random.Range(0f, 1f);
		var farColor = Color.Lerp(combo.MinFarColor, combo.MaxFarColor, lerp);
		var nearColor = Color.Lerp(combo.MinNearColor, combo.MaxNearColor, lerp);
 
		// renderer.materials gives this renderer its own material instances, so the colors set
		// here do not reach other objects that share the material.
		foreach (var material in renderer.materials)
		{
			material.SetColor("_FarColor", farColor);
			material.SetColor("_MainColor", nearColor);
		}
	}
	#endregion
}
