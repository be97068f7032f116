/*
 * Skill item data that adds a TextID subtype field, plus six subclasses with empty bodies that
 * differ from SkillData only in their type.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
public class SkillData : ItemData
{
	[Inspect] public TextID subtype;
}

[AdvancedInspector]
public class DashSkillData : SkillData
{
}

[AdvancedInspector]
public class DefenseSkillData : SkillData
{
}

[AdvancedInspector]
public class JumpSkillData : SkillData
{
}

[AdvancedInspector]
public class MiscSkillData : SkillData
{
}

[AdvancedInspector]
public class ProjectileSkillData : SkillData
{
}

[AdvancedInspector]
public class SlamSkillData : SkillData
{
}
