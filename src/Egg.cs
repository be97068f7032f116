/*
 * Drains an egg's energy by a type-specific amount on each tick of just over one second, and adds
 * the elapsed time toward a type-specific limit. Start picks both values from eggType, so eggType
 * must be set before Start runs. Update sets done once totalTime reaches the limit, and after that
 * it stops ticking.
 */
using UnityEngine;

public class Egg : MonoBehaviour {
	//timelimits
	int flyingMushroomTimeLimit = 43200;
	int fanBotTimeLimit = 50400;
	int dragonTimeLimit = 57600;

	int timeLimit;

	//typevalues per second of ingame time
	float typeValue;
	const float flyingMushroomValue = 0.277f;
	const float fanBotValue = 0.4166f;
	const float dragonValue = 0.833f;

	float timeSinceLastMinute = 0;

	public float totalTime = 0;
	public float currentEnergy = 0;

	public enum Type
	{
		FLYING_MUSHROOM,
		FAN_BOT,
		DRAGON
	};

	public Type eggType = Type.FLYING_MUSHROOM;
	public bool done = false;

	// Use this for initialization
	void Start ()
	{
		switch(eggType)
		{
			case Type.FLYING_MUSHROOM:
				timeLimit = flyingMushroomTimeLimit;
				typeValue = flyingMushroomValue;
			break;
		
			case Type.FAN_BOT:
				timeLimit = fanBotTimeLimit;
				typeValue = fanBotValue;
			break;

			case Type.DRAGON:
				timeLimit = dragonTimeLimit;
				typeValue = dragonValue;
			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeSinceLastMinute += Time.deltaTime;
		// The timer keeps running while energy is zero. So the first tick after energy arrives
		// adds that whole backlog to totalTime, and the clamp caps it at timeLimit.
		if(currentEnergy != 0 && timeSinceLastMinute > 1 && !done)
		{
			currentEnergy -= typeValue;
			totalTime = Mathf.Clamp(totalTime + timeSinceLastMinute, 0, timeLimit);
			if(currentEnergy < 0)
				currentEnergy = 0;
			if(totalTime >= timeLimit)
			{
				done = true;
			}

			timeSinceLastMinute = 0;
		}
	}

	void addEnergy(float energy)
	{
		currentEnergy += energy;
		if(currentEnergy > 100)
			currentEnergy = 100;
	}
}
