/*
 * The constructor posts EWander after 2.0 seconds, and ChangeDirection, the method name EWander is
 * built with, posts it again, so each call schedules the next.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace GramMetrics.Components
{
    using GramMetrics.Entities;
    using GramMetrics.Events;

    internal class WanderComponent : Component
    {
        public WanderComponent(Entity owner)
            : base(owner)
        {
            PostEvent(2.0f, EWander);
        }

        public void ChangeDirection()
        {
            PostEvent(2.0f, EWander);
        }

        public static Event EWander = new Event(typeof(WanderComponent), "ChangeDirection");
    }
}
