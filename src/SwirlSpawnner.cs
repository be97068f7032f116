/*
 * Spins this object about its up axis and, at random intervals, spawns a random swirl prefab as
 * its child. Each spawn runs launchParticle as a coroutine, which plays the clone's Swirl
 * animation at a random speed and destroys it after swirlLife seconds. killChilds clears
 * everything below this object.
 */
using UnityEngine;
using System.Collections;

public class SwirlSpawnner : MonoBehaviour {
	private float timer;
	public GameObject [] swirls;
	public float spawnMin = 2;
	public float spawnMax = 10;
	public float swirlLife = 3;//Timer to kill the particle
	public float spinSpeed = 50;//how fast to spin the sparwner
	

	void Update(){
		transform.Rotate (Vector3.up * (spinSpeed * Time.deltaTime));
		timer += 1 * Time.deltaTime;//timer to delay next smp

		// The threshold is drawn again every frame, so a spawn fires on the first frame the timer
		// passes a fresh value between spawnMin and spawnMax.
		if (timer >= Random.Range (spawnMin, spawnMax)){//spawn now

			StartCoroutine ("launchParticle");
			timer = 0;//reset timer
		}
	}

	IEnumerator launchParticle(){
		int randomSwirl = Random.Range (0, swirls.Length);//get random
		if(randomSwirl >= swirls.Length){//check if its in range of loop
			randomSwirl = swirls.Length-1;//force into range
		}

		GameObject swirlClone = Instantiate (swirls[randomSwirl], transform.position, transform.rotation) as GameObject;//spawn
		swirlClone.transform.parent = transform;//parent 
		// Random.value is in 0 to 1, so the play speed falls between 0.5 and 2.5.
		swirlClone.animation ["Swirl"].speed = 2 * Random.value + 0.5f;//random play speed
		yield return new WaitForSeconds (swirlLife);//wait until time to die
		Destroy (swirlClone.gameObject);//dest
	}
	
	//Kill Emmitter children
	public void killChilds(){
		// This list also holds this object's own Transform, which the name check below spares.
		Transform[] children = GetComponentsInChildren<Transform> ();//get all children under this gameobject
		foreach(Transform child in children){//loop through all children
			if(child.gameObject.name != "SwirlParticleSpawnner"){//its not this gameobject!!!r
				Destroy(child.gameObject);//kill it
			}

		}
	}
}
