/*
 * A 60x60 flipping digit sprite that forwards clicks to its card. Each time an animation ends, it
 * selects "to0" when _showingOne is true and "to1" otherwise, then rewinds and stops it, so the
 * next StartAnimation plays that flip from the first frame. SetVisible also sets DrawMe, which
 * keeps a hidden digit from advancing.
 */
using GramMetrics.Entities;
using GramMetrics.States;
using Microsoft.Xna.Framework;

namespace GramMetrics.MiniGames.MiniGameBinary
{
    class BinaryDigit : AnimatingSpriteEntity
    {
        private BinaryDigitCard _card;

        private bool _showingOne;
        private bool _visible;

        internal BinaryDigit(GramGame game, MiniGameState state, Vector2 iPosition, BinaryDigitCard card)
            : base(game, state, "Textures\\binary\\SmallFlipperAnim", iPosition, 60,60)
        { 
            _card = card;
            _visible = false;
            _showingOne = true;
            DrawOrder = 10;
        }

        internal void FlipDigit()
        {
            _showingOne = !_showingOne; 
        }
        
        internal void SetVisible(bool vis)
        {
            _visible = vis;
            DrawMe = vis;
        }
        
        internal void ResetDigit()
        {
            _showingOne = true;
        }

        internal override void OnClick(int x, int y)
        {
            _card.OnClick(x, y);
        }

        /// <summary>
        /// Adds no per-frame logic beyond the animation update.
        /// </summary>
        protected override void AnimationThink(GameTime gameTime)
        {
        }


        public override void OnAnimationEnd(string icurrentAnimation, GameTime gameTime)
        {

            if (_showingOne)
            {
                CurrentAnimation = "to0";
                RestartCurrentAnimation();
                StopAnimation();
            }
            else
            {
                CurrentAnimation = "to1";
                RestartCurrentAnimation();
                StopAnimation();
            }
        }
    }
}
