/*
 * Condition that is met when a chosen variable compares true against a right-hand value under the
 * selected comparison mode. Reference picks where that value comes from: Variable reads a second
 * VariableBehaviour's container, and any other setting reads the constant stored in this block's
 * own container. IsVariable and IsRefVariable drive which fields the inspector shows, following
 * the same split. Play only picks the two containers and hands them to VariableContainer.Compare.
 */
using UnityEngine;
using EvveRen.Variable;

/// <summary>
/// Check a variable condition to continue the game flow.
/// </summary>
namespace EvveRen.Logic
{
    /// <summary>
    /// A condition to compare a variable with an other variable value.
    /// </summary>
    [AddComponentMenu("")]
    [Descriptor(Name = "Compare Variable")]
    [AdvancedInspector]
    public class CompareVariableCondition : LogicCondition 
    {
        [SerializeField]
        private VariableBehaviour variable = null;
        [SerializeField]
        private VariableCompare condition;
        [SerializeField]
        private VariableReference reference = VariableReference.Variable;
        [SerializeField]
        private VariableBehaviour comparaison = null;
        /// <summary>
        /// Constant right-hand value. It starts as a new instance so the non-Variable path has a
        /// container before it is edited.
        /// </summary>
        [SerializeField]
        private VariableContainer container = new VariableContainer();

        [AllowSceneObject]
        [Inspect]
        public VariableBehaviour Variable
        {
            set{ this.variable = value;}
            get{ return this.variable;}
        }

        [Inspect("IsVariable")]
        [Restrict("RestrictCondition")]
        public VariableCompare Condition
        {
            set { this.condition = value;}
            get { return this.condition;}
        }

        /// <summary>
        /// Inspector visibility test: the Condition field is inspected only once a left-hand
        /// variable exists.
        /// </summary>
        public bool IsVariable()
        {
            return this.variable != null;
        }

        [Inspect]
        public VariableReference Reference
        {
            set { this.reference = value; }
            get { return this.reference; }
        }

        [AllowSceneObject]
        [Inspect("IsRefVariable")]
        public VariableBehaviour Comparaison
        {
            set { this.comparaison = value; }
            get { return this.comparaison; }
        }

        /// <summary>
        /// True selects the Comparaison variable, and false shows the Container constant instead.
        /// </summary>
        public bool IsRefVariable()
        {
            return this.reference == VariableReference.Variable;
        }

        [DisplayAsParent]
        [Inspect("IsRefVariable", false)]
        public VariableContainer Container
        {
            set { this.container = value; }
            get { return this.container; }
        }

        public override bool Play()
        {
            // Check variable
            if(this.variable == null)
            {
                // A missing left-hand variable makes the condition read as not met rather than
                // throwing.
                return false;
            }

            // Comparea value of the variable to the comparaison value
            if(this.reference == VariableReference.Variable)
            {
                if(this.comparaison == null)
                {
                    // The same holds for a missing right-hand variable in Variable mode; the
                    // constant container is not used as a fallback.
                    return false;
                }

                // Containers are read at call time, so each Play compares the variables' current
                // values.
                return VariableContainer.Compare(this.variable.Container, this.comparaison.Container, this.condition);
            }
            else
            {
                return VariableContainer.Compare(this.variable.Container, this.container, this.condition);
            }
        }
    }
}
