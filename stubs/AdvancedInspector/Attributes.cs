// Stand-in for the AdvancedInspector editor plug-in: its inspector attributes (global namespace), which only mark fields for the editor.
using System;

public class AdvancedInspectorAttribute : Attribute { }
public class AllowSceneObjectAttribute : Attribute { }
public class BypassAttribute : Attribute { }
public class CreateDerivedAttribute : Attribute { }
public class DisplayAsParentAttribute : Attribute { }
public class ExpandableAttribute : Attribute { }
public class MaskedEnumAttribute : Attribute { }
public class RuntimeResolveAttribute : Attribute { }

public class DescriptorAttribute : Attribute
{
	public string Name { get; set; }
	public string Description { get; set; }
	public string Group { get; set; }
	public DescriptorAttribute() { }
	public DescriptorAttribute(float r, float g, float b) { }
}

public class HelpAttribute : Attribute
{
	public HelpAttribute(string methodName) { }
	public HelpAttribute(Enum type, string message) { }
}

public class InspectAttribute : Attribute
{
	public InspectAttribute() { }
	public InspectAttribute(string methodName) { }
	public InspectAttribute(string methodName, bool inverted) { }
}

public class RangeValueAttribute : Attribute
{
	public RangeValueAttribute(float min, float max) { }
}

public class ReadOnlyAttribute : Attribute
{
	public ReadOnlyAttribute() { }
	public ReadOnlyAttribute(string methodName) { }
}

public class RestrictAttribute : Attribute
{
	public RestrictAttribute(string methodName) { }
	public RestrictAttribute(string methodName, bool onlyItems) { }
}

namespace AdvancedInspector
{
	class Placeholder { }
}
