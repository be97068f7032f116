/*
 * The language "en" under Resources "Localization/en": one bundle per screen ("UI_" + class, what Flash gets)
 * and the bundles the code reads by name, each a list of "id=text" pairs.
 */
using UnityEngine.StandIn;

namespace Host
{
	public static class Language
	{
		/// <summary>
		/// The array alternates a bundle name at each even index with its pairs at the next index.
		/// Pairs are split on '|', and each id is split from its text at the first '='. For
		/// example, "UI_MeScreen" followed by "none=None" gives that bundle one pair, none →
		/// "None".
		/// </summary>
		static readonly string[] Bundles =
		{
			"UI_LoadingIntro", "tdyn_tips=Swipe up to jump.;Sync your band to fill your batteries.;Use a battery for power mode.",
			"UI_LoadingIntroScreen", "tloc_loading=Loading",
			"UI_HomeScreen", "tloc_run=Run|tloc_me=Me|tloc_absorb=Absorb",
			"UI_HudScreen", "tloc_energy=Energy|tloc_best=Best|tloc_sparks=Sparks",
			"UI_IngameHudScreen", "tloc_power=Power!|sport_sequence=Score the goals!",
			"UI_ScoreScreen", "title0=Nice!|title1=Good run!|title2=Great run!|title3=Awesome!|title4=Amazing!|title5=Fantastic!|title6=Incredible!|title7=Legendary!|title8=Unstoppable!|title9=Superb!|title10=Champion!",
			"UI_StatsScreen", "bestScore=Best score|bestDistance=Best distance|totalScore=Total score|totalDistance=Total distance|jump=Jumps|slam=Slams|dash=Dashes|shoot=Shots|shootBasket=Basketballs|shootFoot=Footballs|shootSoccer=Soccer balls|shootFrisbee=Frisbees|shootScored=Shots scored|superAction=Super actions|comet=Comets|stumble=Stumbles|crashed=Crashed|shocked=Shocked|exploded=Exploded|drowned=Drowned|flattened=Flattened|falled=Fell|gameOver=Game overs|spark=Sparks|sparkCreated=Sparks created|sparkSpent=Sparks spent|crate=Crates|concrete=Concrete|extraLife=Extra lives|headStart=Head starts|playTime=Play time|airTime=Air time|upsideDownTime=Upside down|dayRow=Days in a row",
			"UI_StoreScreen", "item_locked=Locked|level_needed=Level <lvl> needed",
			"UI_MeScreen", "none=None",
			"UI_CharacterSelectionScreen", "Boy=Boy|Girl=Girl",
			"UI_MessageScreen", "enough_sparks_title=Not enough sparks|enough_sparks_message=You need 250 sparks for a battery.",
			"UI_ExtraInfo", "Title_EnergyCell=Energy cell|Info_EnergyCell=A battery gives you power mode.|tloc_back=Back",
			"UI_DailyRewardsScreen", "day=Day",
			"UI_QuitGameScreen", "quit=Quit the run?|restart=Restart the run?",
			"UI_PrivacyScreen", "privacyTitle=Privacy|privacyContent=Your data stays on this device.|userAgreementTitle=User agreement|userAgreementContent=Play fair.",
			"UI_HowToPlayScreen", "How_EnergyCells_Tit=Energy cells|How_EnergyCells_Des=Sync your band to fill them.|How_Shoot_Tit=Shoot|How_Shoot_Des=Double tap to throw.|How_DoubleJump_Tit=Double jump|How_DoubleJump_Des=Swipe up twice.|How_Dash_Tit=Dash|How_Dash_Des=Swipe left or right.|How_Slam_Tit=Slam|How_Slam_Des=Swipe down in the air.|How_Crates_Tit=Crates|How_Crates_Des=Slam them open.|How_Scoreboard_Tit=Scoreboard|How_Scoreboard_Des=Score the goals.|How_Power_Tit=Power|How_Power_Des=Use a battery.",
			"UI_NewAbility", "new_ability=New ability|new_booster=New booster|dash=Dash|dash_description=Swipe left or right.|double_jump=Double jump|double_jump_description=Swipe up in the air.|ground_slam=Ground slam|ground_slam_description=Swipe down in the air.|head_start=Head start|head_start_description=Fly ahead at the start.|revive=Revive|revive_description=Use a battery to run on.|shoot=Shoot|shoot_description=Double tap to throw.|tloc_levelup=Level up!",
			"UI_UnlockScreen", "band_level=Band level|sparks= sparks|sparks_FirstSync= sparks first sync bonus|sparks_ComboBonus= sparks combo bonus|battery_title=Battery|battery_title_Full=Battery full|title=Unlocked|subtitle=Well done|band_title=Band|band_subtitle=Level up|battery_subtitle=Charged|sparks_title=Sparks|sparks_subtitle=Collected",
			"UI_BandErrorScreen", "tloc_notFound=No band found|tloc_deviceDisconnected=The band disconnected|tloc_failedConnect=Could not connect|tloc_bandError=Band error|tloc_bluetoothError=Bluetooth error|tloc_unexpectedError=Unexpected error",
			"UI_BandResultLargeScreen", "tloc_connecting=Connecting",
			"Time", "day=day|days=days|hour=hour|hours=hours|minute=minute|minutes=minutes|second=second|seconds=seconds",
			"Items", "Cap=Cap|CapDescription=A plain cap.|MagnetSkill=Magnet|MagnetSkillDescription=Pulls sparks to you.|Basketball=Basketball|BasketballDescription=Throw it at targets.|NinjaHop=Ninja hop|NinjaHopDescription=Hop again in the air.|ExtraLife=Extra life|ExtraLifeDescription=Run on after a crash.|HeadStart=Head start|HeadStartDescription=Fly ahead at the start.|Misc=Misc|BoyDescription=He runs for the sparks.|GirlDescription=She runs for the sparks.|FakirStepsSkill=Fakir steps|FakirStepsSkillDescription=A floor under your feet.|DragonPet=Dragon|DragonPetDescription=Tap it to blast what is near you.|FanBotPet=Fan bot|FanBotPetDescription=Tap it for a boost you can't be hurt in.|FlyingMushroomPet=Flying mushroom|FlyingMushroomPetDescription=Tap it to slow time.",
			"Tutorial_Crate", "Tuto4_PowerGo=Power mode, go!|Tuto1_Jump=Swipe up to jump!|Tuto1_Great=Great!|Tuto2_EnergyCell=Energy cell\rTap the battery for power mode.",
		};

		public static void Register()
		{
			// The global:: qualifier is needed because inside this class the bare name Language
			// means Host.Language.
			global::Language en = new global::Language();
			// This steps by two, so the array must have an even length; with an odd length, i + 1
			// would index past the end.
			for (int i = 0; i < Bundles.Length; i += 2)
			{
				LocalizationBundle bundle = new LocalizationBundle();
				// Only '|' separates pairs. The ';' in tdyn_tips and the carriage return in
				// Tuto2_EnergyCell stay inside a single text.
				foreach (string pair in Bundles[i + 1].Split('|'))
				{
					// The limit of 2 keeps any further '=' in the text, and the space after '=' is
					// kept as well: "sparks= sparks" gives id "sparks" with text " sparks".
					string[] text = pair.Split(new[] { '=' }, 2);
					// Each pair must contain '='; without one, the split returns a single element
					// and text[1] throws.
					bundle.Pairs.Add(text[0], new LocalizationPair { Text = text[1] });
				}
				// The bundle name is the key: UI_ plus a screen class for the screens, or the
				// plain names Time, Items and Tutorial_Crate.
				en.Bundles.Add(Bundles[i], bundle);
			}
			en.Serialize();
			// Serialize runs after all bundles are added, before the language is registered under
			// "Localization/en".
			Assets.Register("Localization/en", en);
		}
	}
}
