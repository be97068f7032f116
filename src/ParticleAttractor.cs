/*
 * Each frame, pulls every particle on the object named StrangeParticles toward this transform by
 * deltaTime/2 of its remaining distance, then writes the array back.
 */
using UnityEngine;

public class ParticleAttractor : MonoBehaviour {
	public ParticleEmitter p;
	public Particle[] particles;
	
	void Start () { 
	// Find the particle emitter
	p = (ParticleEmitter)GameObject.Find("StrangeParticles").GetComponent(typeof(ParticleEmitter)); 
		particles = p.particles;
	}
	
	void Update () {
	particles = p.particles;
	for (int i=0; i < particles.Length; i++) 
		particles[i].position = Vector3.Lerp(particles[i].position,transform.position , Time.deltaTime/2);
	p.particles=particles;
	}
}
