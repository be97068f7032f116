/*
 * Draws a toggle whose label comes from a String variable when one of that type is assigned, and
 * from the TextID message otherwise. Its checked state lives in a Boolean variable when set, or
 * else in a non-serialized field that is not saved. Play always returns false; the work happens in
 * Draw, which calls GUI.Toggle and so must run during a GUI pass.
 */
using UnityEngine;

namespace EvveRen.Logic
{
	[AdvancedInspector]
	[Descriptor(Name = "GUI Checkbox")]
	[AddComponentMenu("")]
	public class GUICheckboxAction : LogicAction
	{
		[SerializeField]
		private TextID			message = new TextID();

		[Inspect("IsVariableText")]
		public TextID			Message
		{
			get { return (message); }
			set { message = value; }
		}

		public bool				IsVariableText()
		{
			return (variableText == null);
		}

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
		/// Reports an error in the inspector when the assigned variable holds anything but a
		/// String.
		/// </summary>
		public HelpAttribute		VariableTextType()
		{
			if (variableText != null && variableText.Type != EvveRen.Variable.VariableType.String)
                return (new HelpAttribute(HelpType.Error, "Wrong Variable Type"));

			return (null);
		}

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
		/// Reports an error when the value variable is not Boolean; Draw then ignores that
		/// variable.
		/// </summary>
		public HelpAttribute		VariableValueType()
		{
			if (variableValue != null && variableValue.Type != EvveRen.Variable.VariableType.Boolean)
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

		[Inspect("IsUsingStyle", false)]
		public Color			Color
		{
			get { return (color); }
			set { color = value; }
		}

		[SerializeField]
		private GUIStyle		style = new GUIStyle();

		[CreateDerived]
		[Expandable]
		[Bypass]
		[Inspect("IsUsingStyle")]
		public GUIStyle			Style
		{
			get { return (style); }
			set { style = value; }
		}

		public bool				IsUsingStyle()
		{
			return (UseStyle);
		}

		[System.NonSerialized]
		private bool			internalValue = false;

		public override bool	Play()
		{
			return (false);
		}

		public override void	Draw()
		{
			base.Draw();

			// GUI.color is global, so it is saved here and restored at the end to keep the tint
			// from leaking into later GUI calls.
			Color	c = GUI.color;
			GUI.color = Color;

			string	txt;

			// A variable of the wrong type is ignored and the message is used instead, matching
			// the error shown by VariableTextType.
			if (variableText != null && variableText.Type == EvveRen.Variable.VariableType.String)
				txt = (string)variableText.Value;
			else
				txt = (string)message;

			bool	value;

			// The same rule applies to the state: only a Boolean variable is read and written
			// back; otherwise internalValue carries the state from one frame to the next.
			if (variableValue != null && variableValue.Type == EvveRen.Variable.VariableType.Boolean)
				value = (bool)variableValue.Value;
			else
				value = internalValue;

			// GUI.Toggle returns the state after this frame's input, so a click on an unchecked
			// box returns true.
			if (useStyle)
				value = GUI.Toggle(position, value, txt, style);
			else
				value = GUI.Toggle(position, value, txt);

			// Writing back on every pass keeps the variable and the control in step, even when
			// other code changes the variable between frames.
			if (variableValue != null && variableValue.Type == EvveRen.Variable.VariableType.Boolean)
				variableValue.Value = value;
			else
				internalValue = value;

			GUI.color = c;
		}
	}
}
