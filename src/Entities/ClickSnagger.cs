using GramMetrics.States;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GramMetrics.Entities
{
    // ClickSnagger is an entity that overrides IsClicked so that any item on top of
    // it is also clicked. For this reason, it should be given a very high DrawOrder ,
    // so that it(s OnClick will occur after all other items' OnClick
    internal class ClickSnagger : Entity
    {
        /// <summary>
        /// The handler is required: OnClick invokes OnClicked with no null check.
        /// </summary>
        internal ClickSnagger(GramMetrics.States.State state, ClickEventHandler handler) : base(state.Game, state)
        {
            OnClicked += handler;
            DrawOrder = 999999;
        }

        // ClickSnagger is always clicked
        internal override bool IsClicked(int x, int y)
        {
            return true;
        }

        // Use the ClickEventHandler delegate
        internal event ClickEventHandler OnClicked;

        // call handler methods.
        internal override void OnClick(int x, int y)
        {
            // Fires on every click, because IsClicked always returns true.
            OnClicked(x, y);
        }
    }
}
