/*
 * A state that pops itself when its click snagger reports a click; overriding QuitClick can gate
 * that.
 */
using GramMetrics.Entities;

namespace GramMetrics.States
{
    class ClickToContinueState : State
    {
        internal ClickToContinueState()
        {
            AddEntity(new ClickSnagger(this, new ClickEventHandler(QuitClick)));
        }

        protected virtual void QuitClick(int x, int y)
        {
            Game.PopState();
        }
    }
}
