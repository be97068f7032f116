/*
 * A key-value profile that stores each value as an ObjectWrapper holding the assembly-qualified
 * type name and string data. Primitive and System-namespace values are written with ToString and
 * read back with Convert.ChangeType or their TypeConverter, while all other values go through JSON via JSonManager. Every
 * mutation stamps the local time and raises OnChanged. The whole profile also converts to and from
 * JSON through its public properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Profile.
/// </summary>
public sealed class Profile
{
	/// <summary>
	/// Satisfies the new() constraint of JSonManager.ToObject&lt;T&gt;, which FromJSon relies on.
	/// </summary>
	public Profile()
	{
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Profile"/> class.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public Profile(string id)
	{
		this.id = id;
		this.timeStamp = DateTime.MinValue;
	}
	
	public event GenericEventHandler OnChanged;
	
	private string id = string.Empty;
	private Dictionary<string, ObjectWrapper> dictionary = new Dictionary<string, ObjectWrapper>();
	private DateTime timeStamp = DateTime.MinValue;
	
	/// <summary>
	/// Gets or sets the identifier.
	/// </summary>
	/// <value>The identifier.</value>
	public string ID
	{
		get { return this.id; }
		set { this.id = value; }
	}
	
	/// <summary>
	/// Gets or sets the dictionary.
	/// </summary>
	/// <value>The dictionary.</value>
	public Dictionary<string, ObjectWrapper> Dictionary
	{
		get { return this.dictionary; }
		set { dictionary = value; }
	}
	
	/// <summary>
	/// Gets or sets the time stamp.
	/// </summary>
	/// <value>The time stamp.</value>
	public DateTime TimeStamp
	{
		get { return this.timeStamp; }
		set { this.timeStamp = value; }
	}
	
	/// <summary>
	/// Determines whether this instance has the specified key.
	/// </summary>
	/// <returns><c>true</c> if this instance has the specified key; otherwise, <c>false</c>.</returns>
	/// <param name="key">Key.</param>
	public bool HasKey(string key)
	{
		return this.dictionary.ContainsKey(key);
	}
	
	/// <summary>
	/// Gets a value By its key name.
	/// </summary>
	/// <param name="key">Key.</param>
	public object GetValue(string key)
	{
		ObjectWrapper wrapper;
		if (this.dictionary.TryGetValue(key, out wrapper))
		{
			// Type.GetType returns null for a name that no longer resolves, and the method then
			// returns null just as for a missing key.
			Type type = Type.GetType(wrapper.type);
			if (type == null)
				return null;
			
			// This test mirrors SetValue, so data is decoded the way it was written: an int 5
			// stored as "5" comes back through Convert.ChangeType as 5.
			if (type.IsPrimitive || type.Namespace == "System")
			{
				if (typeof(IConvertible).IsAssignableFrom(type))
					return Convert.ChangeType(wrapper.data, type);
				return TypeDescriptor.GetConverter(type).ConvertFromString(wrapper.data);
			}
			else
			{
				return JSonManager.ToObject(type, wrapper.data);
			}
		}
		
		return null;
	}
	
	public T GetValue<T>(string key)
	{
		object value = this.GetValue(key);
		if (value == null)
			return default(T);
		
		// A stored value of another type yields default(T) instead of throwing: an int read with
		// GetValue<string> returns null.
		if (!typeof(T).IsAssignableFrom(value.GetType()))
			return default(T);
		
		return (T)this.GetValue(key);
	}
	
	/// <summary>
	/// Sets a value to a given key name.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void SetValue(string key, object value)
	{
		// A null value is ignored entirely, leaving any existing entry, the stamp and OnChanged
		// untouched.
		if (value == null)
			return;
		
		ObjectWrapper wrapper = new ObjectWrapper();
		Type valueType = value.GetType();
		
		wrapper.type = valueType.AssemblyQualifiedName;
		
		if (valueType.IsPrimitive || valueType.Namespace == "System")
		{
			wrapper.data = value.ToString();
		}
		else
		{
			// Any other type, such as a user class, is stored as the JSON text of its members.
			wrapper.data = JSonManager.ToJSon(value);
		}
		
		if (this.dictionary.ContainsKey(key)) 
			this.dictionary[key] = wrapper;
		else
			this.dictionary.Add(key, wrapper);	
		
		this.Changed();
	}
	
	/// <summary>
	/// Deletes all values of this profile.
	/// </summary>
	public void DeleteAll()
	{
		this.dictionary.Clear();
		this.Changed();
	}
	
	/// <summary>
	/// Deletes the provided key.
	/// </summary>
	/// <param name="key">Key.</param>
	public void DeleteKey(string key)
	{
		// Changed runs even when the key was absent, so the stamp moves and OnChanged fires
		// anyway.
		this.dictionary.Remove(key);
		this.Changed();
	}
	
	/// <summary>
	/// Changed this Profile.
	/// </summary>
	void Changed()
	{
		// Uses local time, and the stamp is a plain field that changes only here or through the
		// setter.
		this.timeStamp = DateTime.Now;
		if (this.OnChanged != null) 
			this.OnChanged();
	}
	
	/// <summary>
	/// Converts this Profile to JSon
	/// </summary>
	/// <returns>The json.</returns>
	public string ToJSon()
	{
		return JSonManager.ToJSon(this);
	}

	/// <summary>
	/// Convert the specified json to Profile object.
	/// </summary>
	/// <param name="json">Json.</param>
	public static Profile FromJSon(string json)
	{
		// The result is a fresh instance, so subscribers to OnChanged are never carried over.
		return JSonManager.ToObject<Profile>(json);
	}

	/// <summary>
	/// Returns a JSON representation of this profile.
	/// </summary>
	/// <returns>The <see cref="System.String"/> that represents the current <see cref="Profile"/>.</returns>
	public override string ToString()
	{
		return this.ToJSon();
	}
}
