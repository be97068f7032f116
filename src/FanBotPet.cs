using EvveRen.Logic;
using UnityEngine;
using Events;

public class FanBotPet : BasePet
{
	public float skillTimeLength;
	public float fakeFloorHeight;

	private GameObject fakirSkill = null;

	// The floor the skill spawned, or its prefab while the skill has not started yet, so the floor it spawns then has the changes.
	private GameObject floor { get { FakirStepsSkill skill = fakirSkill.GetComponent<FakirStepsSkill>(); return skill.Instance != null ? skill.Instance : skill.prefab; } }

	private BoxCollider floorCollider { get { return floor.GetComponent<BoxCollider>(); } }

	private float originalBoostTime;

	protected override void Start ()
	{
		base.Start();

		foreach (ItemData item in Manager<InventoryManager>.Instance.Items)
		{
			if (item.name == "FakirStepsSkill")
			{
				// Si item est equipé, trouver le skill instancié pendant l'equipement, sinon, creer un item dès maintenant.
				if (item.currentState.equiped)
				{
					fakirSkill = Manager<InventoryManager>.Instance.GetSpawnedObjects(item)[0];
				}
				else
				{
					fakirSkill = item.InstanciateItem(Player.Instance)[0];
				}

				// Permet de mettre le point "flottant au niveau de la bande pour pas que le joueur tombe pas du sol."
				floor.transform.GetChild(0)
							.GetComponent <FakirFloorBehavior>().downPosition = new Vector3(0, fakeFloorHeight, 0);

				//Désactive la gestion dynamique du point flottant pour pas que le joueur tombe pas du sol.
				floor.transform.GetChild(0)
						.GetComponent<FakirFloorBehavior>().automate = false;

				break;
			}
		}

		// On désactive le collider. On souhaite pas que le joueur soit affecté en prenant le boost magnétique tout de suite.
		floorCollider.enabled = false;

		// Permet de réactiver le boost magnetique wallRuning / Jump
		if (currentTime < skillTimeLength)
			currentTime = skillTimeLength;

		// Enregistre le vrai temps du boost, restauré à la fin du skill.
		originalBoostTime = Player.Instance.boostTime;
	}

	protected override void Update()
	{
		base.Update();

		// Permet de réactiver le boost magnetique wallRuning / Jump
		if (currentTime >= cooldownTime && currentTime < skillTimeLength && canRepeat)
			currentTime += Time.deltaTime;
	}

	// OnMouseDown pour ce skill est spécial car boost != de instantané.
	protected override void OnMouseDown()
	{
		if (currentTime >= skillTimeLength && currentTime >= cooldownTime)
		{
			ActivateSkill();
			currentTime = 0;
		}
	}

	// Permet de transferer temporairement l'ancien boost magnetique du joueur vers le pet.
	protected override void ActivateSkill()
	{
		makeBoost(skillTimeLength, false, true, true);

		Player.Instance.ActivateBoost();
		Invoke("EnablePlayerBoost", skillTimeLength);
	}

	// Désactive et ré-active le boost magnetique, l'invincibilité et le floor.
	private void EnablePlayerBoost()
	{
		makeBoost(originalBoostTime, true, false, false);
	}

	// A pet destroyed while its boost is active gives the player back its boost and mortality.
	void OnDestroy()
	{
		if (Player.Instance != null && !Player.Instance.CanTriggerBoost)
		{
			Player.Instance.boostTime = originalBoostTime;
			Player.Instance.CanTriggerBoost = true;
			Manager<GameManager>.Instance.invincible = false;
		}
	}

	private void makeBoost(float time, bool canBoost, bool isInvincible, bool hasFloor)
	{
		Player.Instance.boostTime = time;
		Player.Instance.CanTriggerBoost = canBoost;

		Manager<GameManager>.Instance.invincible = isInvincible;
		floorCollider.enabled = hasFloor;
	}
}
