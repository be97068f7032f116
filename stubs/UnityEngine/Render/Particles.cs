// Stand-in for Unity's particle systems: they only keep whether they play and what is set on them.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1;
		public void Play(bool withChildren = true) => isPlaying = true;
		public void Stop(bool withChildren = true) => isPlaying = false;
		public void Pause(bool withChildren = true) => isPlaying = false;
		public void Clear() { }
		public void Simulate(float t, bool withChildren = true, bool restart = true) { }
	}

	public class ParticleEmitter : Component
	{
		public Particle[] particles { get; set; } = new Particle[0];
	}

	public struct Particle
	{
		public Vector3 position { get; set; }
	}
}
