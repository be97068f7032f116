/*
 * Condition met for one Play call after its on-screen button is clicked. Draw renders the button,
 * tinted by color or drawn with a custom style, and latches each click. Play returns the latch and
 * clears it, so one click satisfies exactly one Play, and Enable clears it when the block starts.
 */
using UnityEngine;

namespace EvveRen.Logic
{
    /// <summary>
    /// A condition to trigger a GUI button.
    /// </summary>
    [AddComponentMenu("")]
    [Descriptor(Name = "GUI Button")]
    [AdvancedInspector]
    public class GUIButtonCondition : LogicCondition
    {
        [Inspect]
        public Rect position;
        [Inspect]
        public TextID message = new TextID();
        [Inspect("IsStyle", false)]
        public Color color = Color.white;
        [Inspect]
        public bool useStyle = false;
        [CreateDerived]
        [Bypass]
        [Inspect("IsStyle", true)]
        [Expandable]
        public GUIStyle style = new GUIStyle();
        /// <summary>
        /// Click latch shared between Draw, which sets it, and Play and Enable, which clear it.
        /// </summary>
        private bool pressed = false;

        public bool IsStyle()
        {
            return this.useStyle;
        }

        public override void Enable()
        {
            this.pressed = false;
        }

        public override bool Play()
        {
            bool result = this.pressed;
            this.pressed = false;
            return result;
        }

        public override void Draw()
        {
            base.Draw();

            // Apply style
            Color previous = GUI.color;
            // The previous tint is saved just above and restored after drawing, so it does not
            // carry over to other GUI drawn later.
            GUI.color = this.color;

            if(this.useStyle)
            {
                // OR-ing keeps a click recorded even if Draw runs for further GUI events before
                // Play reads the latch.
                this.pressed |= GUI.Button(this.position, (string)this.message, this.style);
            }
            else
            {
                this.pressed |= GUI.Button(this.position, (string)this.message);
            }

            // Reset style
            GUI.color = previous;
        }
    }
}
