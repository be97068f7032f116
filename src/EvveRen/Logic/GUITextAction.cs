/*
 * Draws an editable single-line text field. Its contents live in a String variable when one is
 * assigned, or else in a non-serialized field, in which case typed text is not saved. Play always
 * returns false; input is handled in Draw.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[AddComponentMenu("")]
	[AdvancedInspector]
	[Descriptor(Name = "GUI Text")]
	public class GUITextAction : LogicAction
	{
		[AllowSceneObject]
		[Inspect]
		[Help("VariableTextType")]
		public VariableBehaviour	VariableText
		{
			get { return (variableText); }
			set { variableText = value; }
		}

		[SerializeField]
		private VariableBehaviour	variableText;

		/// <summary>
		/// Reports an error when the variable is not a String; such a variable is neither read nor
		/// written.
		/// </summary>
		public HelpAttribute		VariableTextType()
		{
			if (variableText != null && variableText.Type != EvveRen.Variable.VariableType.String)
                return (new HelpAttribute(HelpType.Error, "Wrong Variable Type"));

			return (null);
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

		[CreateDerived]
		[Inspect("UseStyle", true)]
		[Expandable]
		[Bypass]
		public GUIStyle			Style
		{
			get { return (style); }
			set { style = value; }
		}

		[System.NonSerialized]
		private string			internalValue = string.Empty;

		public override bool	Play()
		{
			return (false);
		}

		public override void	Draw()
		{
			base.Draw();

			// The GUI tint is saved and restored around the field so Color applies only here.
			Color	c = GUI.color;
			GUI.color = Color;

			string	text;

			if (variableText != null && variableText.Type == EvveRen.Variable.VariableType.String)
				text = (string)variableText.Value;
			else
				text = internalValue;

			// TextField returns the edited string for this frame, and it must be stored back or
			// the typed characters are lost on the next GUI pass.
			if (useStyle)
				text = GUI.TextField(position, text, style);
			else
				text = GUI.TextField(position, text);

			// The same type check is used on write as on read, so a variable of the wrong type is
			// never overwritten.
			if (variableText != null && variableText.Type == EvveRen.Variable.VariableType.String)
				variableText.Value = text;
			else
				internalValue = text;

			GUI.color = c;
		}
	}
}
