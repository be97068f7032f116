/*
 * Uses reflection to set the enabled property on every component of the chosen type found on each
 * referenced GameObject. ValidComponents builds the sorted list of types that the Restrict
 * attribute on Type names, and Play returns true regardless of what it finds.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Reflection;

namespace EvveRen.Logic
{
	[Descriptor(Name = "Enable Component")]
	[AddComponentMenu("")]
	[AdvancedInspector]
	public class EnableAction : LogicAction
	{
		[Inspect]
		public LogicReference[]	targets;
		[Inspect]
		public bool				activate = true;

		[SerializeField]
		private TypeWrapper		type = new TypeWrapper();

		[Inspect]
		[Restrict("ValidComponents", true)]
		public Type				Type
		{
			get { return (type.Type); }
			set { type.Type = value; }
		}

		public List<object>		ValidComponents()
		{
			List<object>			result = new List<object>();

			// Every loaded assembly is scanned, so the list grows with the project and is rebuilt
			// on each call.
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type classType in assembly.GetTypes())
				{
					PropertyInfo	property = classType.GetProperty("enabled");

					// A type qualifies when it derives from Component, is not Component itself, is
					// not abstract and has a public enabled property. Transform, for example, has
					// no enabled property and is left out.
					if (typeof(Component).IsAssignableFrom(classType) && classType != typeof(Component) && !classType.IsAbstract && property != null)
						result.Add(classType);
				}
			}

			// Sorting by full type name gives the picker a stable alphabetical order.
			result.Sort((x, y) => string.Compare(x.ToString(), y.ToString()));

			return (result);
		}

		public override bool Play()
		{
			foreach (LogicReference target in targets)
			{
				GameObject	game = (GameObject)target;

				if (game == null)
					continue;

				// GetComponents also returns components of derived types, so the enabled property
				// is looked up again on each concrete type.
				Component[]	components = game.GetComponents(type.Type);

				foreach (Component component in components)
				{
					PropertyInfo	property = component.GetType().GetProperty("enabled");
					if (property != null)
						property.SetValue(component, activate, null);
				}
			}

			return (true);
		}
	}
}
