/*
 * Moves a dash wave along the current branch's level sections after Show places it at the player,
 * stepping to the next section each time it passes the end of one. Show always starts from the
 * branch's first section and schedules Hide after timeToLive seconds; Hide disables the collider
 * and renderer and marks the wave hidden so its owner can reuse it. Anything the wave's trigger
 * touches has each of its GPI components hit with this wave as the source.
 */
using UnityEngine;

public class DashWaveBehaviour : MonoBehaviour
{
	public float timeToLive;
	public float speed;

	private int pathIndex;

	private bool isHidden;
	public bool IsHidden { get { return isHidden; } set { isHidden = value; } }

	private LevelInstance currentSection;

	private Player player { get { return Player.Instance; } }
	private bool isLastSection { get { return Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections.IndexOf(currentSection) 
				== Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections.Count - 1; } }
	private LevelInstance nextSection { get { return Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections[pathIndex + 1]; } }

	void Update()
	{
		if(isHidden == false)
		{
			Vector3 tangeant = Vector3.zero, binormal = Vector3.up;

			if(currentSection != null && currentSection.path != null)
			{
				Path path = currentSection.path;
				float projection;
				path.Project(transform.position, out projection);

				bool flag = true;
				// Past the end of this section's path: step to the following section and reproject
				// onto it, or, on the last section, stop moving while still reading orientation at
				// the end.
				if(projection >= path.TotalLength)
				{
					if(isLastSection == false)
					{
						int index = Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections.IndexOf(currentSection);
						if(index < Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections.Count - 1)
						{
							currentSection = Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections[index + 1];
							path = Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections[index + 1].path;
						}
						
						path.Project(transform.position, out projection);
					}
					else
					{
						flag = false;
					}
				}
				
				tangeant = path.GetTangeant(projection);
				binormal = path.GetDirection(projection);

				if(flag == true)
				{
					// Speed scales with the player's current speed, so speed 2 at a player speed
					// of 25 moves the wave 50 units per second along the tangent.
					transform.position = transform.position + tangeant * Time.deltaTime * player.CurrentSpeed * speed;
					transform.rotation = Quaternion.LookRotation(tangeant, binormal);
				}
			}
		}
	}

	public void Show()
	{
		AudioManager.Play("Upg_DashWave", transform);
		transform.position = player.transform.position;
		GetComponent<SphereCollider>().enabled = true;
		GetComponent<MeshRenderer>().enabled = true;
		isHidden = false;
		currentSection = Manager<LevelGeneratorManager>.Instance.CurrentBranch.sections[0];
		Invoke("Hide", timeToLive);
	}

	public void Hide()
	{
		GetComponent<SphereCollider>().enabled = false;
		GetComponent<MeshRenderer>().enabled = false;
		rigidbody.velocity = Vector3.zero;
		isHidden = true;
		pathIndex = 0;
	}

	void OnTriggerEnter(Collider collider)
	{
		GPI[] damageables = collider.GetComponents<GPI>();
		foreach(var damageable in damageables)
		{
			damageable.Hit(this, 0);
		}
	}
}
