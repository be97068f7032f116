/*
 * Action that writes a new value into a target variable and finishes in the same Play call. The
 * first operand comes from a source variable or from container1, depending on reference1. For Set
 * and the "To" actions, the target's own current value is combined with that operand. For
 * Addition, Division, Multiplication and Substraction, a second operand, chosen the same way
 * through reference2, is combined with the first and the result overwrites the target.
 * RestrictAction and the Show helpers keep the inspector in step with that split, and Help flags a
 * type mismatch between target and first source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvveRen.Variable;

/// <summary>
/// Modify a target variable with some action or special operation.
/// The source of this action can be another variable or a value.
/// </summary>
namespace EvveRen.Logic
{
    /// <summary>
    /// Modify a target variable block.
    /// </summary>
    [AddComponentMenu("")]
    [Descriptor(Name = "Modify Variable")]
    [AdvancedInspector]
    public class ModifyVariableAction : LogicAction
    {
        /// <summary>
        /// Variable that receives the result; without it Play reports not finished and nothing
        /// changes.
        /// </summary>
        [SerializeField]
        private VariableBehaviour target = null;
        [SerializeField]
        private VariableAction action = VariableAction.Set;
        [SerializeField]
        private VariableReference reference1 = VariableReference.Variable;
        [SerializeField]
        private VariableBehaviour source1 = null;
        /// <summary>
        /// Constant first operand, read when reference1 is not Variable.
        /// </summary>
        [SerializeField]
        private VariableContainer container1 = null;
        [SerializeField]
        private VariableReference reference2 = VariableReference.Variable;
        [SerializeField]
        private VariableBehaviour source2 = null;
        /// <summary>
        /// Constant second operand, read when reference2 is not Variable and the action needs two
        /// operands.
        /// </summary>
        [SerializeField]
        private VariableContainer container2 = new VariableContainer();

        [Inspect]
        [AllowSceneObject]
        public VariableBehaviour Target
        {
            set { this.target = value; }
            get { return this.target; }
        }

        [Inspect("IsTarget")]
        [Restrict("RestrictAction")]
        public VariableAction Action
        {
            get { return this.action; }
            set { this.action = value;  }
        }

        public bool IsTarget()
        {
            return this.target != null;
        }

        /// <summary>
        /// Lists the actions allowed for the target's type, used by the Restrict attribute on
        /// Action. Boolean, Bounds or Rect give only Set; String gives Set, Addition and
        /// AdditionTo; any other type gives all nine. An unassigned target gives an empty list.
        /// </summary>
        public List<object> RestrictAction()
        {
            List<object> actions = new List<object>();
            if(this.target == null)
            {
                return actions;
            }

            // Always accept Set
            actions.Add(VariableAction.Set);

            // Variable type defines allowed actions
            if(this.target.Type == VariableType.Boolean
                || this.target.Type == VariableType.Bounds
                || this.target.Type == VariableType.Rect)
            {
                // Nothing more
            }
            else
            {
                // Add more
                actions.Add(VariableAction.Addition);
                actions.Add(VariableAction.AdditionTo);
                // String targets stop after the two addition actions.
                if(this.target.Type != VariableType.String)
                {
                    actions.Add(VariableAction.Division);
                    actions.Add(VariableAction.DivisionTo);
                    actions.Add(VariableAction.Multiplication);
                    actions.Add(VariableAction.MultiplicationTo);
                    actions.Add(VariableAction.Substraction);
                    actions.Add(VariableAction.SubstractionTo);
                }
            }

            return actions;
        }

        [Inspect]
        public VariableReference Reference1
        {
            set { this.reference1 = value; }
            get { return this.reference1; }
        }

        [Inspect("IsRefVariable")]
        [AllowSceneObject]
        public VariableBehaviour Source1
        {
            set { this.source1 = value; }
            get { return this.source1; }
        }

        public bool IsRefVariable()
        {
            return this.reference1 == VariableReference.Variable;
        }

        [DisplayAsParent]
        [Inspect("IsRefVariable", false)]
        public VariableContainer Container1
        {
            set { this.container1 = value; }
            get { return this.container1; }
        }

        [Inspect("ShowSecondReference")]
        public VariableReference Reference2
        {
            set { this.reference2 = value; }
            get { return this.reference2; }
        }

        /// <summary>
        /// True only for the four two-operand actions; the To variants and Set use the target
        /// itself as the other operand.
        /// </summary>
        public bool ShowSecondReference()
        {
            // Addition, division, multiplication and substraction use two variables
            if(this.action == VariableAction.Addition
                || this.action == VariableAction.Division
                || this.action == VariableAction.Multiplication
                || this.action == VariableAction.Substraction)
            {
                return true;
            }

            return false;
        }

        [Inspect("ShowSecondVariable")]
        [AllowSceneObject]
        public VariableBehaviour Source2
        {
            set { this.source2 = value; }
            get { return this.source2; }
        }

        /// <summary>
        /// Source2 is shown only when a second operand is needed and reference2 is Variable.
        /// </summary>
        public bool ShowSecondVariable()
        {
            if(!this.ShowSecondReference())
            {
                return false;
            }

            return this.reference2 == VariableReference.Variable;
        }

        [Inspect("ShowSecondContainer")]
        [DisplayAsParent]
        public VariableContainer Container2
        {
            set { this.container2 = value; }
            get { return this.container2; }
        }

        /// <summary>
        /// Container2 is shown only when a second operand is needed and reference2 is Value.
        /// </summary>
        public bool ShowSecondContainer()
        {
            if(!this.ShowSecondReference())
            {
                return false;
            }

            return this.reference2 == VariableReference.Value;
        }

        /// <summary>
        /// Inspector help that returns a warning when source1 and target differ in type, and null
        /// when either is missing or the types match. Source2 is not checked.
        /// </summary>
        public HelpAttribute Help()
        {
            if(this.source1 == null || this.target == null)
            {
                return null;
            }

            if(this.source1.Type != this.target.Type)
            {
                return new HelpAttribute(HelpType.Warning,
                    "The target variable and the source variable are not from the same type. Be sure their type can be implicitly cast from one to another.");
            }

            return null;
        }

        public override bool Play()
        {
            // Check
            if(this.target == null)
            {
                // With no target there is nothing to write, so the action reports it has not
                // finished.
                return false;
            }

            // First value
            VariableContainer value1;
            if(this.reference1 == VariableReference.Variable)
            {
                // Check
                if(this.source1 == null)
                {
                    // Variable mode without a source stops before any change is made.
                    return false;
                }

                // Take internal value
                value1 = this.source1.Container;
            }
            else
            {
                // Take internal constant
                value1 = this.container1;
            }

            // Set and the To actions pass the target's current container as the first argument.
            // For example, AdditionTo with a target of 5 and value1 of 3 hands Modify the pair (5,
            // 3). The second reference is never read on this path.
            if(this.action == VariableAction.AdditionTo
                || this.action == VariableAction.DivisionTo
                || this.action == VariableAction.MultiplicationTo
                || this.action == VariableAction.SubstractionTo
                || this.action == VariableAction.Set)
            {
                this.target.Container = VariableContainer.Modify(this.target.Container, value1, this.action);
            }
            else
            {
                // Second value
                VariableContainer value2;
                // For two-operand actions the second operand is chosen like the first.
                // Modify(value1, value2) then replaces the target's value, so its previous value
                // does not take part.
                if(this.reference2 == VariableReference.Variable)
                {
                    // Check
                    if(this.source2 == null)
                    {
                        // A missing second source leaves the target untouched and reports not
                        // finished.
                        return false;
                    }

                    // Take internal value
                    value2 = this.source2.Container;
                }
                else
                {
                    // Take internal constant
                    value2 = this.container2;
                }

                // Modify the target variable
                this.target.Container = VariableContainer.Modify(value1, value2, this.action);
            }

            // Finish
            return true;
        }
    }
}
