/*
 * Draws a horizontal slider bound to a Float variable and writes the slider's value back to it on
 * each GUI pass. Without a Float variable the slider is drawn disabled at minValue and nothing is
 * stored. Play always returns false.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[AddComponentMenu("")]
	[AdvancedInspector]
	[Descriptor(Name = "GUI Slider")]
	public class GUISliderAction : LogicAction
	{
		[AllowSceneObject]
		[Inspect]
		[Help("VariableValueType")]
		public VariableBehaviour	VariableValue
		{
			get { return (variableValue); }
			set { variableValue = value; }
		}

		[SerializeField]
		private VariableBehaviour	variableValue;

		/// <summary>
		/// Reports an error when the variable is not a Float; Draw then treats the slider as
		/// unbound.
		/// </summary>
		public HelpAttribute		VariableValueType()
		{
			if (variableValue != null && variableValue.Type != EvveRen.Variable.VariableType.Float)
                return (new HelpAttribute(HelpType.Error, "Wrong Variable Type"));

			return (null);
		}

		[SerializeField]
		private float			minValue;
		
		[Inspect]
		public float			MinValue
		{
			get { return (minValue); }
			set { minValue = value; }
		}

		[SerializeField]
		private float			maxValue;
		
		[Inspect]
		public float			MaxValue
		{
			get { return (maxValue); }
			set { maxValue = value; }
		}

		[SerializeField]
		private Rect			position;
		
		[Inspect]
		public Rect				Position
		{
			get { return (position); }
			set { position = value; }
		}

		[SerializeField]
		private bool			useStyle;

		[Inspect]
		public bool				UseStyle
		{
			get { return (useStyle); }
			set { useStyle = value; }
		}

		[SerializeField]
		private Color			color = Color.white;

		[Inspect("UseStyle", false)]
		public Color			Color
		{
			get { return (color); }
			set { color = value; }
		}

		[SerializeField]
		private GUIStyle		style = new GUIStyle();

		[Bypass]
		[Inspect("UseStyle", true)]
		[CreateDerived]
		[Expandable]
		public GUIStyle			Style
		{
			get { return (style); }
			set { style = value; }
		}

		public override bool	Play()
		{
			return (false);
		}

		public override void	Draw()
		{
			base.Draw();

			Color	c = GUI.color;
			GUI.color = Color;

			float	val = minValue;
			// variableValue is tested through UnityEngine.Object's bool conversion, which is false
			// for a destroyed object as well as for null.
			if (variableValue && variableValue.Type == EvveRen.Variable.VariableType.Float)
				val = (float)variableValue.Value;
			else
				GUI.enabled = false;

			if (useStyle)
				val = GUI.HorizontalSlider(position, val, minValue, maxValue, style, GUI.skin.horizontalSliderThumb);
			else
				val = GUI.HorizontalSlider(position, val, minValue, maxValue);

			// Only a Float variable receives the value, so a dragged unbound slider changes
			// nothing.
			if (variableValue && variableValue.Type == EvveRen.Variable.VariableType.Float)
				variableValue.Value = val;

			// GUI.enabled is reset to true unconditionally, so later controls draw enabled even if
			// the GUI was disabled before Draw.
			GUI.enabled = true;
			GUI.color = c;
		}
	}
}
