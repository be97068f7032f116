/*
 * Builds the rows shown on the stats screen. Each read of Stats pulls the current counters from
 * the StatsManager singleton and pairs each one with a localized label in a SingleStatData. It
 * then converts that pair into a Scaleform Value of the ActionScript class
 * com.torrotor.project.asset.screen.stats.SingleStatData. The rows come out in a fixed order:
 * records, general actions, deaths, sparks, bonuses and times. StatsScreen sends them to its movie
 * one by one in that order. Nothing is cached between reads, so the list reflects the counters at
 * the moment Stats is read.
 */
using System.Collections.Generic;
using Com.Torrotor.Achievement;
using Scaleform;

/// <summary>
/// Holds no instance state; everything is reached through the static Stats property.
/// </summary>
public class FormattedStatData
{
	/// <summary>
	/// Localization bundle that every label is read from; the second argument of each
	/// SingleStatData, such as "bestScore", is a text key inside this bundle.
	/// </summary>
	private const string STATS_LOCALIZATION = "UI_StatsScreen";

	/// <summary>
	/// Pair of display strings; its two public fields carry one row's data into the conversion to
	/// an ActionScript object.
	/// </summary>
	public class SingleStatData
	{
		/// <summary>
		/// Looked up once, when the row is built; the next read of Stats builds a fresh row and
		/// looks the text up again.
		/// </summary>
		public string label;
		/// <summary>
		/// Already formatted text: counters arrive through ToString, time rows through the
		/// StatsManager's preformatted strings.
		/// </summary>
		public string value;

		/// <summary>
		/// _bundleID and _textID select the label text; _value is stored unchanged.
		/// </summary>
		public SingleStatData(string _bundleID, string _textID, string _value)
		{
			label = LocalizationManager.GetText(_bundleID, _textID);
			value = _value;
		}
	}

	/// <summary>
	/// The Stats getter replaces this field with a new list on each read rather than clearing it,
	/// so a list handed out earlier keeps its rows when Stats is read again.
	/// </summary>
	private static List<Value> stats = new List<Value>();

	/// <summary>
	/// Each get does 34 StatsManager reads, 34 localization lookups and 34 conversions. Read it
	/// once per screen build, as StatsScreen.OnInit does with a single foreach, which evaluates the
	/// property only once.
	/// </summary>
	public static List<Value> Stats
	{
		get
		{
			// Fresh list per read. The Add calls below run in source order, and that order is the
			// display order. A new stat needs its Add line placed where its row should appear and
			// its text key added to the UI_StatsScreen bundle.
			stats = new List<Value>();

			//RECORDS
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "bestScore", Manager<StatsManager>.Instance.BestScore.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			// Record rows format their number with the default ToString of the StatsManager
			// property's type.
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "bestDistance", Manager<StatsManager>.Instance.BestDistance.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "totalScore", Manager<StatsManager>.Instance.TotalScore.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "totalDistance", Manager<StatsManager>.Instance.TotalDistance.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));

			//GENERAL
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "jump", Manager<StatsManager>.Instance.Jump.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			// General action counters follow one pattern: text key, matching StatsManager
			// property, ToString.
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "slam", Manager<StatsManager>.Instance.Slam.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "dash", Manager<StatsManager>.Instance.Dash.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "shoot", Manager<StatsManager>.Instance.Shoot.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "shootBasket", Manager<StatsManager>.Instance.ShootBasket.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "shootFoot", Manager<StatsManager>.Instance.ShootFoot.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "shootSoccer", Manager<StatsManager>.Instance.ShootSoccer.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "shootFrisbee", Manager<StatsManager>.Instance.ShootFrisbee.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "shootScored", Manager<StatsManager>.Instance.ShootScored.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "superAction", Manager<StatsManager>.Instance.SuperAction.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "comet", Manager<StatsManager>.Instance.Comet.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));

			//DEATH
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "stumble", Manager<StatsManager>.Instance.Stumble.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			// Death-cause rows; a key such as "falled" is used exactly as written and must match
			// the key in the bundle.
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "crashed", Manager<StatsManager>.Instance.Crashed.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "shocked", Manager<StatsManager>.Instance.Shocked.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "exploded", Manager<StatsManager>.Instance.Exploded.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "drowned", Manager<StatsManager>.Instance.Drowned.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "flattened", Manager<StatsManager>.Instance.Flattened.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "falled", Manager<StatsManager>.Instance.Falled.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "gameOver", Manager<StatsManager>.Instance.GameOver.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
	
			//SPARKS
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "spark", Manager<StatsManager>.Instance.Spark.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			// Spark rows, with created and spent counts next to each other in display order.
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "sparkCreated", Manager<StatsManager>.Instance.SparkCreated.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "sparkSpent", Manager<StatsManager>.Instance.SparkSpent.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "crate", Manager<StatsManager>.Instance.Crate.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "concrete", Manager<StatsManager>.Instance.Concrete.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));

			//BONUS
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "extraLife", Manager<StatsManager>.Instance.ExtraLife.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			// Bonus rows, the last counters before the time group.
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "headStart", Manager<StatsManager>.Instance.HeadStart.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));

			//TIME
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "playTime", Manager<StatsManager>.Instance.PlayTimeFormated), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			// Time rows take the ...Formated string properties instead of ToString, so their text
			// layout is decided in StatsManager, not here.
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "airTime", Manager<StatsManager>.Instance.AirTimeFormated), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "upsideDownTime", Manager<StatsManager>.Instance.UpsideDownTimeFormated), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			// dayRow goes through ToString like a counter, although it sits in the time group.
			stats.Add(Value.ConvertToASObject(new SingleStatData(FormattedStatData.STATS_LOCALIZATION, "dayRow", Manager<StatsManager>.Instance.DayRow.ToString()), BSFManager.Instance, "com.torrotor.project.asset.screen.stats.SingleStatData"));
			
			// Returns the same list object that was just stored in the static field.
			return stats;
		}
	}
}
