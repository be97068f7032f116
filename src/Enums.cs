/*
 * Shared enumerations for gameplay, UI, editor tooling and asset building. Several of them are bit
 * masks whose members are distinct powers of two, so a set of values can be combined with | and
 * tested with &.
 */
using UnityEngine;

public enum CollisionType
{
	Safe,
	Bounce,
	Stumble,
	Die
}

public enum DeathType
{
	Fall,
	Slide,
	Wall,
	Water,
	Explosion,
	Shocked,
	Flattened,
	Backward,
	Unknown
}

public enum InputBufferType
{
	None,
	Jump,
	DashLeft,
	DashRight,
	Slam
}

public enum ItemAttachment
{
    Head,
    LeftForearm,
    LeftHand,
    RightHand
}

public enum MoverType
{
	Once,
	Loop,
	BackAndForth
}

public enum ObstacleStrength
{
	Weak,
	Strong
}

/// <summary>
/// Each ability is its own bit, so a player's set of abilities combines with |. All is 1+2+4+8+16 =
/// 31, and None (0) matches no bit.
/// </summary>
public enum PlayerAbility
{
	None = 0,
	Dash = 1 << 0,
	Hop = 1 << 1,
	Slam = 1 << 2,
	HeadStart = 1 << 3,
	Revive = 1 << 4,
	All = Dash | Hop | Slam | HeadStart | Revive
}

/// <summary>
/// Left and Right are -1 and +1, so negating a value mirrors the side, and Middle stays 0.
/// </summary>
public enum PlayerDirection
{
	Left = -1,
	Middle = 0,
	Right = 1
}

public enum SkyMode
{
	Normal,
	WarpZone
}

public enum PlayerStateType
{
	Dash,
	Dead,
	Fall,
	Grind,
	Hop,
	Jump,
	PowerJump,
	Revive,
	Run,
	Slam,
	Slide,
	Spawn,
	Stumble,
	PowerUp,
	PowerDown
}

public enum RunType
{
	Normal,
	Power,
	Slide,
	Rush,
    Banana
}

/// <summary>
/// The members are powers of two, so several positions fit in one value; for example, Left | Right
/// = 5.
/// </summary>
public enum GPIPositionFlag
{
    Left = 1,
    Middle = 2,
    Right = 4,
}
public enum HelpType
{
	/// <summary>
	/// None is pinned to 0, so the members after it take 1, 2 and 3.
	/// </summary>
	None = 0,
	Info,
	Warning,
	Error
}

public enum TextFieldType 
{
	Standard,
	Password,
	Area,
	Tag,
    File,
    Folder,
}

public enum RewardType { Energie, Spark, Ballon }

public enum HopType
{
	Airwalk,
	Dragonwing,
	Fart,
	Jetpack,
	Kamehameha,
	Minibomb,
	Ninja,
	Propeller,
	Rocket,
	Squirrel,
	Trumpet,
	Water,
	Wing
}

public enum InspectorLevel
{
	Basic,
	Advanced,
	Debug
}

public enum SportType
{
    Basketball,
    Soccer,
    Football,
    Vortex,
    Frisbee
}

public enum SuperActionType
{
    Dunk,
    TouchDown,
    Kick,
    Frisbee
}

public enum AssetBundleType
{
    Localization,
    Achievement,
    Audios,
    Musics,
    Textures,
    Meshes,
    Animations,
    Characters,
    Prefabs,
    Items,
    UI,
    Scenes,
    Misc,
    Bonus
}

public enum AudioLoopMode
{
    DoNotLoop,
    LoopSubItem,
    LoopSequence,
    LoopSequenceGapless
}

/// <summary>
/// Every target is a distinct power of two, so one mask can hold several targets; for example,
/// iPhone | Android = 576.
/// </summary>
public enum AssetBuildTarget
{
    StandaloneOSXUniversal = 1,
    StandaloneOSXIntel = 2,
    StandaloneWindows = 4,
    WebPlayer = 8,
    WebPlayerStreamed = 16,
    Wii = 32,
    iPhone = 64,
    PS3 = 128,
    XBOX360 = 256,
    Android = 512,
    StandaloneGLESEmu = 1024,
    NaCl = 2048,
    StandaloneLinux = 4096,
    FlashPlayer = 8192,
    StandaloneWindows64 = 16384,
    MetroPlayer = 32768,
    StandaloneLinux64 = 65536,
    StandaloneLinuxUniversal = 131072,
    WP8Player = 262144,
    StandaloneOSXIntel64 = 524288,
    BlackBerry = 1048576,
}

public enum SyncType
{
	None,
	Band
}

public enum TargetPriority
{
	Low,
	LowMedium,
	Medium,
	MediumHigh,
	High
}

public enum WaiterType
{
    Default,
    progress
}
