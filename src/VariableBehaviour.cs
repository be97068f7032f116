/*
 * Links a VariableContainer's value to a public property or field on a chosen component of a
 * chosen GameObject. Bind resolves the chosen member name by reflection into a PropertyInfo, or a
 * FieldInfo when no property matches; Awake and each change of PropertyBinding call it. Each
 * Update copies the member's value into the container, and the container's OnValueChanged event
 * runs UpdateBinding, which writes the container value back into the member. RestrictComponent and
 * RestrictProperty build the inspector's choice lists, narrowed by the GameObject, the component
 * and the container's VariableType.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

using EvveRen.Variable;

[ExecuteInEditMode]
[Expandable]
[AdvancedInspector]
public class VariableBehaviour : MonoBehaviour {


	[SerializeField]
	VariableContainer container;

	public VariableContainer Container {
		get {
			return container;
		}
		// The handler is detached from the old container first, so that container stops writing
		// into this component. The handler is attached to the new value directly, so value must be
		// non-null.
		set {
			if (container != null) {
				container.OnValueChanged -= new GenericEventHandler(UpdateBinding);
			}
			container = value;
			container.OnValueChanged += new GenericEventHandler(UpdateBinding);

			// Pushes the new container's value into the bound member at once. This does nothing
			// until Bind has resolved a member.
			UpdateBinding();
		}
	}

	[Inspect]
	public VariableType Type  {
		get {
			return container.Type;
		}
		set {
			container.Type = value;
		}
	}

	[Inspect]
	[RuntimeResolve]
	public object Value {
		get {
			return container.Value;
		}
		set {
			container.Value = value;
		}
	}





	[SerializeField]
	GameObject gameObjectBinding;

	[Inspect]
	[AllowSceneObject]
	public GameObject GameObjectBinding {
		get {
			return gameObjectBinding;
		}
		set {
			gameObjectBinding = value;
		}
	}

	[SerializeField]
	Component componentBinding;

	[Restrict("RestrictComponent"), Inspect, ReadOnly("IsComponentReadOnly")]
	public Component ComponentBinding {
		get {
			return componentBinding;
		}
		set {
			componentBinding = value;
		}
	}
	
	/// <summary>
	/// The component picker stays read-only until a GameObject is chosen.
	/// </summary>
	public bool IsComponentReadOnly() {
		return gameObjectBinding == null;
	}
	public List<object> RestrictComponent () {
		var components = new List<object>();
		
		if (gameObjectBinding == null) {
			return components;
		}

		// A leading null lets the user clear the choice. A GameObject with a Transform and a
		// Camera yields null plus those two components.
		components.Add(null);
		components.AddRange(gameObjectBinding.GetComponents<Component>());
		return components;
	}

	[SerializeField]
	string propertyBinding = " ";

	[ReadOnly("IsPropertyReadOnly"), Restrict("RestrictProperty"), Inspect]
	public string PropertyBinding {
		get {
			return propertyBinding;
		}
		set {
			// Only a real change of name reruns Bind. Setting GameObjectBinding or
			// ComponentBinding does not rebind; that happens only here or in Awake.
			if (propertyBinding != value) {
				propertyBinding = value;
				Bind();
			}
		}
	}
	
	public bool IsPropertyReadOnly() {
		return gameObjectBinding == null;
	}
	public List<object> RestrictProperty () {
		var properties = new List<object>();

		if (gameObjectBinding == null || componentBinding == null) {
			return properties;
		}

		properties.Add(" ");

		var type = componentBinding.GetType();

		// Only writable properties are listed, because UpdateBinding assigns to them. Members
		// marked Obsolete are skipped. Types must match exactly: for Integer, int properties are
		// listed but float or long properties are not.
		foreach (var member in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)) {
			if (!member.CanWrite) {
				continue;
			}
			
			var attributes = member.GetCustomAttributes(typeof(System.ObsoleteAttribute), true);
			if (attributes.Length != 0) {
				continue;
			}

			switch (container.Type) {
				case VariableType.Boolean:
					if (member.PropertyType == typeof(bool)) { properties.Add(member.Name); }
					break;
				case VariableType.Integer:
					if (member.PropertyType == typeof(int)) { properties.Add(member.Name); }
					break;
				case VariableType.Float:
					if (member.PropertyType == typeof(float)) { properties.Add(member.Name); }
					break;
				case VariableType.String:
					if (member.PropertyType == typeof(string)) { properties.Add(member.Name); }
					break;
				case VariableType.Vector2:
					if (member.PropertyType == typeof(Vector2)) { properties.Add(member.Name); }
					break;
				case VariableType.Vector3:
					if (member.PropertyType == typeof(Vector3)) { properties.Add(member.Name); }
					break;
				case VariableType.Vector4:
					if (member.PropertyType == typeof(Vector4)) { properties.Add(member.Name); }
					break;
				case VariableType.Color:
					if (member.PropertyType == typeof(Color)) { properties.Add(member.Name); }
					break;
				case VariableType.Rect:
					if (member.PropertyType == typeof(Rect)) { properties.Add(member.Name); }
					break;
				case VariableType.Bounds:
					if (member.PropertyType == typeof(Bounds)) { properties.Add(member.Name); }
					break;
				default:
					break;
			}
		}
		
		// Public fields are appended after the properties, using the same Obsolete and exact-type
		// filters.
		foreach (var member in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy)) {
			var attributes = member.GetCustomAttributes(typeof(System.ObsoleteAttribute), true);
			if (attributes.Length != 0) {
				continue;
			}
			
			switch (container.Type) {
				case VariableType.Boolean:
					if (member.FieldType == typeof(bool)) { properties.Add(member.Name); }
					break;
				case VariableType.Integer:
					if (member.FieldType == typeof(int)) { properties.Add(member.Name); }
					break;
				case VariableType.Float:
					if (member.FieldType == typeof(float)) { properties.Add(member.Name); }
					break;
				case VariableType.String:
					if (member.FieldType == typeof(string)) { properties.Add(member.Name); }
					break;
				case VariableType.Vector2:
					if (member.FieldType == typeof(Vector2)) { properties.Add(member.Name); }
					break;
				case VariableType.Vector3:
					if (member.FieldType == typeof(Vector3)) { properties.Add(member.Name); }
					break;
				case VariableType.Vector4:
					if (member.FieldType == typeof(Vector4)) { properties.Add(member.Name); }
					break;
				case VariableType.Color:
					if (member.FieldType == typeof(Color)) { properties.Add(member.Name); }
					break;
				case VariableType.Rect:
					if (member.FieldType == typeof(Rect)) { properties.Add(member.Name); }
					break;
				case VariableType.Bounds:
					if (member.FieldType == typeof(Bounds)) { properties.Add(member.Name); }
					break;
				default:
					break;
			}
		}
		

		return properties;
	}

	void Awake () {
		Bind();
	}

	void Bind () {
		// Removing before adding keeps a single subscription, however often Bind runs, because an
		// equal delegate is removed.
		container.OnValueChanged -= new GenericEventHandler(UpdateBinding);
		container.OnValueChanged += new GenericEventHandler(UpdateBinding);

		// Both are cleared up front, so an early return or a failed lookup leaves no stale member
		// behind.
		propertyInfo = null;
		fieldInfo = null;
		
		if (gameObjectBinding == null) {
			return;
		}
		
		if (componentBinding == null) {
			return;
		}
		
		if (propertyBinding == " ") {
			return;
		}

		// A property is looked up first, and a field only when no property has that name. If
		// neither exists, both stay null, and Update and UpdateBinding do nothing.
		propertyInfo = componentBinding.GetType().GetProperty(propertyBinding, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
		if (propertyInfo == null) {
			fieldInfo = componentBinding.GetType().GetField(propertyBinding, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
		}
	}

	PropertyInfo propertyInfo;
	FieldInfo fieldInfo;

	/// <summary>
	/// Because of ExecuteInEditMode, this runs in the editor as well as in play mode, polling the
	/// member each frame.
	/// </summary>
	void Update () {
		if (propertyInfo == null && fieldInfo == null) {
			return;
		}

		if (propertyInfo != null) {
			// An empty index array reads a non-indexed property.
			container.Value = propertyInfo.GetValue(componentBinding, new object[0]);
		}
		else if (fieldInfo != null) {
			container.Value = fieldInfo.GetValue(componentBinding);
		}
	}

	/// <summary>
	/// Runs in the opposite direction to Update: container to component, on each OnValueChanged and
	/// whenever Container is set.
	/// </summary>
	void UpdateBinding () {
		if (propertyInfo == null && fieldInfo == null) {
			return;
		}
		
		if (propertyInfo != null) {
			propertyInfo.SetValue(componentBinding, container.Value, new object[0]);
		}
		else if (fieldInfo != null) {
			fieldInfo.SetValue(componentBinding, container.Value);
		}
	}
	
}
