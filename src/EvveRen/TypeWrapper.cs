/*
 * Keeps a Type as its assembly-qualified name so Unity can serialize it, and resolves the name
 * with Type.GetType on each read.
 */
using System;
using UnityEngine;

namespace EvveRen
{
	[Serializable]
	public class TypeWrapper
	{
		[SerializeField]
		private string type = string.Empty;

		[Inspect]
		public Type Type
		{
			get { return Type.GetType(type); }
			set { type = value.AssemblyQualifiedName; }
		}
	}
}
