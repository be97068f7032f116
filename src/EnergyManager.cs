/*
 * The player's energy: the charge of the battery being filled, from 0 to maxEnergy. A band sync
 * turns its activity into full batteries (one per full cell) plus charge, which overflows into one
 * more battery at maxEnergy. Using a battery fills the charge; power mode then drains it with the
 * distance run (Player.energyDistance per metre), shows what is left on the HUD and powers the
 * player down when it is empty. OnChanged gives the change of Energy.
 */
using UnityEngine;

[AdvancedInspector]
public class EnergyManager : Manager<EnergyManager>
{
	public event FloatEventHandler OnChanged;

	[Inspect]
	public float maxEnergy = 1000f;
	[Inspect]
	public float multiplier = 1f;
	[Inspect]
	public bool overloaded;

	float energy;
	bool powerMode;
	float lastDistance;

	[Inspect]
	public float Energy
	{
		get { return energy; }
		set
		{
			float delta = value - energy;
			energy = value;
			if (OnChanged != null)
				OnChanged(this, delta);
		}
	}

	void Start()
	{
		GameManager.RunStopped += EndPowerMode;
	}

	public void LoadEnergy(float value)
	{
		energy = value;
	}

	// energy is the band's total activity; each cellFullValue of it is a full cell (a battery).
	public void SyncEnergy(int energy, ref float remainingStep, ref int fullCells, int cellFullValue)
	{
		fullCells = energy / cellFullValue;
		remainingStep = energy % cellFullValue;

		float charge = Energy + remainingStep * maxEnergy / cellFullValue;
		int batteries = fullCells;
		if (charge >= maxEnergy)
		{
			charge -= maxEnergy;
			batteries++;
		}
		Manager<UserManager>.Instance.BatteriesInGame += batteries;
		Energy = charge;
	}

	public void BatteryUsed()
	{
		Energy = maxEnergy;
	}

	public void StartPowerMode()
	{
		BatteryUsed();
		powerMode = true;
		lastDistance = Manager<ScoreManager>.Instance.Distance;
	}

	void EndPowerMode(object sender, bool isFinish)
	{
		powerMode = false;
	}

	void Update()
	{
		if (!powerMode || Player.Instance == null)
			return;

		float distance = Manager<ScoreManager>.Instance.Distance;
		Energy = System.Math.Max(0f, energy - (distance - lastDistance) * Player.Instance.energyDistance);
		lastDistance = distance;

		if (IngameHudScreen.Instance != null)
			IngameHudScreen.Instance.UpdatePowerTime(energy / maxEnergy);

		if (energy <= 0f)
		{
			powerMode = false;
			Player.Instance.PowerDown();
		}
	}
}
