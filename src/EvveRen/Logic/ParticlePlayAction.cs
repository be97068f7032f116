/*
 * Action that plays or stops the assigned particle system, depending on play, and finishes in the
 * same call; with no system it finishes without effect.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// Play or stop a particle system.
    /// </summary>
    [Descriptor(Name = "Particle Play")]
    [AdvancedInspector]
    [AddComponentMenu("")]
    public class ParticlePlayAction : LogicAction
    {
        [AllowSceneObject]
        [Inspect]
        [SerializeField]
        private ParticleSystem system = null;
        [Inspect]
        [SerializeField]
        private bool play = false;

        public override bool Play()
        {
            if(this.system != null)
            {
                if(this.play)
                {
                    // The true argument also plays child particle systems, and Stop(true) below
                    // does the same for stopping.
                    this.system.Play(true);
                }
                else
                {
                    this.system.Stop(true);
                }
            }
         
            return true;
        }
    }
}
