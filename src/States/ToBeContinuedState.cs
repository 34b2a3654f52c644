/*
 * Solid-colour screen with a white-on-black To be continued message entity. The message is queued
 * through AddEntity, so it joins the entity list at the first Update or Draw.
 */
using GramMetrics.Entities;
using GramMetrics.States;
using Microsoft.Xna.Framework;

namespace GramMetrics.States
{
    class ToBeContinuedState : SolidColorState
    {

        internal ToBeContinuedState(Color color)
            : base(color)
        {
            MessageEntity toDraw = new MessageEntity(Game, this, "To be continued...", new Vector2(400, 350), Game.Width - 100);
            toDraw.TextColor = Color.White;
            toDraw.SetFillColor (Color.Black);
            AddEntity(toDraw);
        }
    }
}
