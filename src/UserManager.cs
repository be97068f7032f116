/*
 * Tracks the player's sparks and two battery counts, and stores them with the energy level under
 * one key of the active profile. Profile loading is subscribed in Awake and writes the saved
 * values straight into the fields. A stopped run triggers Save, which writes the current values
 * back. The property setters raise change events and report spark gains and battery use to the
 * stats manager.
 */
using UnityEngine;

[AdvancedInspector]
public class UserManager: Manager<UserManager> {
    [System.Serializable]
    public class UserData {
        public int sparks;
        public int energy;
        public int batteries;
        public int fullBatteries;

        public UserData() {}

        /// <summary>
        /// Field order matches the values Save passes, with energy stored as a whole number.
        /// </summary>
        public UserData(int sparks, int energy, int batteries, int fullBatteries) {
            this.sparks = sparks;
            this.energy = energy;
            this.batteries = batteries;
            this.fullBatteries = fullBatteries;
        }
    }
    public const int MAX_BATTERIES = 99;
    private const string PROFILE_KEY = "CURRENCY";

    public event IntEventHandler OnSparksChanged;
    public event IntEventHandler OnBatteriesChanged;
    public event GenericEventHandler OnBatteriesStateChanged;

    [Inspect]
    public int Sparks {
        get {
            return sparks;
        }
        set {
            if (sparks != value) {
                // The stats manager gets the raw gain, before any doubling, so 5 sparks collected
                // while powered and running adds 10 but counts 5.
                int change = value - sparks;
                if (change > 0) {
                    Manager<StatsManager>.Instance.CollectSpark(change);
                }
                if(change > 0 && Player.Instance != null && Player.Instance.Powered && Player.Instance.Running) {
                    change *= 2;
                }
                sparks += change;
                // Listeners get the amount applied, not the new total.
                if (OnSparksChanged != null) OnSparksChanged(this, change);
            }
        }
    }

    [Inspect]
    public int BatteriesInBand {
        get {
            return batteriesInBand;
        }
        set {
            if(batteriesInBand != value) {
                batteriesInBand = value;
                if (OnBatteriesChanged != null) OnBatteriesChanged(this, batteriesInBand);
            }
        }
    }

    [Inspect]
    public int BatteriesInGame {
        get {
            return batteriesInGame;
        }
        set {
            if(batteriesInGame != value) {
                // Only a decrease counts as a used energy cell; raising the count reports nothing.
                if(value < batteriesInGame) {
                    Manager<StatsManager>.Instance.EnergyCellUsed();
                }
                batteriesInGame = value;
                if(OnBatteriesStateChanged != null) OnBatteriesStateChanged();
            }
        }
    }

    int sparks;

    int batteriesInBand;
    int batteriesInGame;

    void Awake() {
        Preference.OnProfileLoaded += ProfileLoaded;
    }

    void Start() {
        GameManager.RunStopped += Save;
    }

    /// <summary>
    /// The backing fields are set directly, so loading raises no change events and records no
    /// stats.
    /// </summary>
    void ProfileLoaded() {
        Profile active = Preference.ActiveProfile;
        // Check load
        if(active == null){ return;}

        UserData data = active.GetValue<UserData>(PROFILE_KEY);
        if(data == null) {
            // With no saved data, every count and the energy start at zero.
            data = new UserData();
        }
        sparks = data.sparks;
        batteriesInBand = data.batteries;
        batteriesInGame = data.fullBatteries;
        Manager<EnergyManager>.Instance.LoadEnergy(data.energy);
    }

    /// <summary>
    /// The parameters let this method serve as the run-stopped handler; neither is read.
    /// </summary>
    public void Save(object sender = null, bool isFinish = false) {
        Profile active = Preference.ActiveProfile;
        // Check load
        if(active == null){ return;}

        // Energy is cast to int, so a fractional level such as 7.9 is saved as 7.
        UserData data = new UserData(Sparks, (int)Manager<EnergyManager>.Instance.Energy, BatteriesInBand, BatteriesInGame);
        active.SetValue(PROFILE_KEY, data);
    }

    public void UseBattery() {
        // A battery is spent only when one is held and energy is below its maximum, so a full
        // charge keeps it.
        if(BatteriesInGame > 0 && Manager<EnergyManager>.Instance.Energy < Manager<EnergyManager>.Instance.maxEnergy) {
            BatteriesInGame--;
            Manager<EnergyManager>.Instance.BatteryUsed();
        }
    }
}
