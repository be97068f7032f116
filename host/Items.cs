/*
 * The inventory under Resources "Inventory/" (characters, hats, skills, pets, projectiles, jumps, boosters) and the time-limited bonuses, plainest form, blank icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
	public static class Items
	{
		/// <summary>
		/// Item parses these strings with new Guid. Character swaps "c0" for "d0" to get the hair
		/// id, so BOY's hair gets "00000000-0000-0000-0000-00000000d001".
		/// </summary>
		public const string BOY = "00000000-0000-0000-0000-00000000c001", GIRL = "00000000-0000-0000-0000-00000000c002",
			HAT = "00000000-0000-0000-0000-0000000000a1", SKILL = "00000000-0000-0000-0000-0000000000a2",
			PROJECTILE = "00000000-0000-0000-0000-0000000000a3", JUMP = "00000000-0000-0000-0000-0000000000a4",
			BOOSTER = "00000000-0000-0000-0000-0000000000a5", HEADSTART = "00000000-0000-0000-0000-0000000000a6",
			FAKIR = "00000000-0000-0000-0000-0000000000a7", DRAGON = "00000000-0000-0000-0000-0000000000b1",
			FANBOT = "00000000-0000-0000-0000-0000000000b2", MUSHROOM = "00000000-0000-0000-0000-0000000000b3";

		public static void Register()
		{
			// This is registered first because every item's icon path points at this blank
			// texture.
			Assets.Register("Inventory/Icons/Blank", new Texture2D(64, 64, TextureFormat.RGB24, false));

			// Character marks both characters owned; only Boy starts equipped.
			Character("Boy", BOY, false).defaultState.equiped = true;
			Character("Girl", GIRL, true);

			Item(new HatData(), "Cap", HAT, 100, 0, Part(Assets.Prefab("Cap"), ItemAttachment.Head));

			GameObject magnet = Assets.Prefab("Magnet");
			// The magnet is not an item part. The game reaches it only through the skill's magnet
			// field, as a kinematic trigger box scaled eightfold.
			magnet.AddComponent<BoxCollider>().isTrigger = true;
			magnet.transform.localScale = new Vector3(8f, 8f, 8f);
			magnet.AddComponent<TokenMagnet>();
			magnet.AddComponent<Rigidbody>().isKinematic = true;
			GameObject skill = Assets.Prefab("MagnetSkill");
			skill.AddComponent<MagnetPlayerSkill>().magnet = magnet;
			// Costs 300 and unlocks at level 2; every other item unlocks at level 0.
			Item(new MiscSkillData { subtype = Text("Misc") }, "MagnetSkill", SKILL, 300, 2, Part(skill, ItemAttachment.Head));

			// The fakir floor that FanBotPet looks up by the item's name: a box under the player, its behaviour on the first child.
			GameObject floor = Assets.Prefab("FakirFloor"), fakir = Assets.Prefab("FakirStepsSkill");
			floor.tag = "FakirFloor";
			floor.AddComponent<BoxCollider>();
			Child(floor, "Behavior").AddComponent<FakirFloorBehavior>();
			// The floor prefab reaches the game only through the skill's prefab field; Child adds
			// the behaviour under it as another prefab.
			fakir.AddComponent<FakirStepsSkill>().prefab = floor;
			Item(new MiscSkillData { subtype = Text("Misc") }, "FakirStepsSkill", FAKIR, 300, 0, Part(fakir, ItemAttachment.Head));

			// Pet returns the component so that each caller can set the fields of its own pet
			// type.
			Pet<DragonPet>("DragonPet", DRAGON).explosionSize = 10f;
			FanBotPet fan = Pet<FanBotPet>("FanBotPet", FANBOT);
			fan.skillTimeLength = 2f;
			FlyingMushroomPet mushroom = Pet<FlyingMushroomPet>("FlyingMushroomPet", MUSHROOM);
			mushroom.slowTimeFactor = 0.5f;
			mushroom.skillTimeLength = 2f;
			mushroom.timeChangeRate = 1f;

			GameObject ball = Assets.Prefab("Ball");
			ball.AddComponent<SphereCollider>().isTrigger = true;
			ball.AddComponent<Rigidbody>();
			GameObject projectile = Assets.Prefab("Basketball");
			// The BasketBall is added to the ball prefab in the same expression. The next line
			// relies on it already being there when it fetches it to set the FX child.
			projectile.AddComponent<ProjectileEquip>().projectile = ball.AddComponent<BasketBall>();
			ball.GetComponent<BasketBall>().interactiveFX = Child(ball, "FX");
			Item(new ProjectileData(), "Basketball", PROJECTILE, 150, 0, Part(projectile, ItemAttachment.RightHand));

			GameObject jump = Assets.Prefab("NinjaHop");
			jump.AddComponent<DoubleJumpSkill>().hopType = HopType.Ninja;
			Item(new JumpData(), "NinjaHop", JUMP, 200, 0, Part(jump, ItemAttachment.Head));

			GameObject life = Assets.Prefab("ExtraLife"), head = Assets.Prefab("HeadStart");
			Child(life, "Booster").AddComponent<ExtraLifeBooster>();
			Child(head, "Booster").AddComponent<HeadStartSkill>();
			Booster("ExtraLife", BOOSTER, life);
			Booster("HeadStart", HEADSTART, head);

			Assets.Register("Bonus/EnergyBonus", new EnergyBonus { Start = new DateTime(2015, 6, 5), Stop = new DateTime(2015, 6, 8) });
		}

		/// <summary>
		/// Builds the hair item before the character and links it through the hair field. The
		/// character item itself has no parts, so Item gives it an empty list.
		/// </summary>
		static CharacterData Character(string name, string id, bool female)
		{
			HatData hair = new HatData { isHair = true };
			// Replace changes every "c0" in the id. The hair stays locked by default, overriding
			// the unlocked state that Item sets.
			Item(hair, name + "Hair", id.Replace("c0", "d0"), 0, 0, Part(Assets.Prefab(name + "Hair"), ItemAttachment.Head)).defaultState.unlocked = false;
			CharacterData c = Item(new CharacterData { hair = hair, femaleIdle = female }, name, id, 0, 0);
			c.normalPrefab.path = Body(name + "Normal");
			c.powerPrefab.path = Body(name + "Power");
			c.defaultState.owned = true;
			return c;
		}

		// A booster's default item state: owned and equipped.
		static void Booster(string name, string id, GameObject prefab)
		{
			BoosterData b = Item(new BoosterData(), name, id, 50, 0, Part(prefab, ItemAttachment.Head));
			// This goes beyond Item's default, which only unlocks the booster.
			b.defaultState.owned = b.defaultState.equiped = true;
		}

		// A pet is a skill that floats above the player's head; a touch on its box reaches its OnMouseDown.
		static T Pet<T>(string name, string id) where T : BasePet
		{
			GameObject prefab = Assets.Prefab(name);
			BoxCollider box = prefab.AddComponent<BoxCollider>();
			// The box sits 3 units above the prefab's origin. Every pet gets a 5 s cooldown and
			// can repeat.
			box.center = new Vector3(0f, 3f, 0f);
			box.isTrigger = true;
			prefab.AddComponent<Rigidbody>().isKinematic = true;
			T pet = prefab.AddComponent<T>();
			pet.cooldownTime = 5f;
			pet.canRepeat = true;
			Item(new MiscSkillData { subtype = Text("Misc") }, name, id, 300, 0, Part(prefab, ItemAttachment.Head));
			return pet;
		}

		/// <summary>
		/// Fills the fields every item shares; callers then override the default state where
		/// needed. A null part gives an empty parts list. The item is registered under "Inventory/"
		/// plus its name, the path the inventory is read from.
		/// </summary>
		static T Item<T>(T item, string name, string id, int cost, int level, SubItemData part = null) where T : ItemData
		{
			item.name = name;
			item.ID = new Guid(id);
			item.value = cost;
			item.unlockAtLevel = level;
			item.itemName = Text(name);
			// The description id is the name plus "Description", which matches keys in the Items
			// bundle such as "CapDescription".
			item.description = Text(name + "Description");
			item.icon.path = "Inventory/Icons/Blank";
			item.defaultState.unlocked = true;
			item.parts = part == null ? new List<SubItemData>() : new List<SubItemData> { part };
			Assets.Register("Inventory/" + name, item);
			return item;
		}

		static TextID Text(string id)
		{
			// Every item text comes from the Items bundle, and both id and temporary hold the same
			// id string.
			return new TextID { bundleID = "Items", id = id, temporary = id };
		}

		/// <summary>
		/// The part prefab is registered under Inventory/Parts/ plus the prefab's own name, and the
		/// item refers to it only by that path.
		/// </summary>
		static SubItemData Part(GameObject prefab, ItemAttachment bone)
		{
			Assets.Register("Inventory/Parts/" + prefab.name, prefab);
			return new SubItemData { attachment = bone, prefab = new WeakReference { path = "Inventory/Parts/" + prefab.name } };
		}

		/// <summary>
		/// Builds a rigged body under Root/hip, registers it under Characters/ and returns that
		/// path. For example, "BoyNormal" gives "Characters/BoyNormal", which goes into
		/// normalPrefab.path. Each call makes its own FXJump prefab.
		/// </summary>
		static string Body(string name)
		{
			GameObject body = Assets.Prefab(name);
			body.AddComponent<Animator>();
			GameObject hip = Child(Child(body, "Root"), "hip");
			// The rig exposer below looks up five of these bones by name (Head, hand_R, LeftHand,
			// Foot_R, Foot_L), so the names must match on both sides.
			foreach (string bone in new[] { "Head", "LeftForearm", "LeftHand", "RightHand", "hand_R", "Foot_R", "Foot_L", "PropsA" })
				Child(hip, bone);
			VisualRigExposer rig = body.AddComponent<VisualRigExposer>();
			rig.RootName = "Root";
			rig.PelvisName = "hip";
			rig.HeadName = "Head";
			rig.RightHandName = "hand_R";
			rig.LeftHandName = "LeftHand";
			rig.RightFootName = "Foot_R";
			rig.LeftFootName = "Foot_L";
			GameObject jump = Assets.Prefab("FXJump");
			jump.AddComponent<MeshRenderer>();
			body.AddComponent<FxAnimation_Trigger>().FXJump = jump;
			Assets.Register("Characters/" + name, body);
			return "Characters/" + name;
		}

		/// <summary>
		/// Unlike Scenes.Child, the child is made with Assets.Prefab.
		/// </summary>
		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = Assets.Prefab(name);
			child.transform.parent = parent.transform;
			return child;
		}
	}
}
