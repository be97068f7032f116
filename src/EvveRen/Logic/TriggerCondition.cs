/*
 * Condition met while the target object stays inside the trigger object. Init finds an EventRouter
 * on the trigger and subscribes TriggerStayed. That handler sets collided when the reported
 * collider belongs to target, and FixedUpdate clears it again, so the flag holds only contacts
 * from the latest physics step. Play reports the flag once Enable has run, and Disable and
 * OnDestroy unsubscribe.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// A trigger condition to check if a specific actor is inside the trigger.
    /// </summary>
    [Descriptor(Name = "Trigger Zone")]
    [AddComponentMenu("")]
    [AdvancedInspector]
    public class TriggerCondition : LogicCondition 
    {
        private EventRouter sender = null;
        [Inspect]
        public LogicReference target = new LogicReference();
        [Inspect]
        public LogicReference trigger = new LogicReference();
        private bool collided = false;
        private bool started = false;

        public override void Init()
        {
            // Drops any earlier subscription before a repeat Init resolves a possibly different
            // router.
            if(this.sender != null)
            {
                this.sender.TriggerStayed -= TriggerStayed;
            }

            // Check
            GameObject go = (GameObject)this.trigger;
            if(go != null)
            {
                this.sender = go.GetComponent<EventRouter>();
            }

            // Register event
            if(this.sender != null)
            {
                this.sender.TriggerStayed += TriggerStayed;
            }
        }

        private void FixedUpdate()
        {
            // Unity runs FixedUpdate before the physics step that sends trigger-stay callbacks, so
            // clearing here leaves only the current step's contacts.
            this.collided = false;
        }

        protected void TriggerStayed(object sender, Collider collider)
        {
            GameObject go = (GameObject)this.target;
            if(go != null
                && go == collider.gameObject)
            {
                this.collided = true;
            }
        }

        public override void Enable()
        {
            if(this.sender != null)
            {
                // Removing first keeps the handler from being attached twice after Init has
                // already added it.
                this.sender.TriggerStayed -= TriggerStayed;
                this.sender.TriggerStayed += TriggerStayed;
            }
            this.started = true;
        }

        public override bool Play()
        {
            if(!this.started
                || this.sender == null)
            {
                // When not started or with no router, the condition is never met.
                return false;
            }

            return this.collided;
        }

        public override void Disable()
        {
            this.started = false;
            if(this.sender != null)
            {
                this.sender.TriggerStayed -= TriggerStayed;
            }
            base.Disable();
        }

        private void OnDestroy()
        {
            if(this.sender != null)
            {
                this.sender.TriggerStayed -= TriggerStayed;
            }
        }
    }
}
