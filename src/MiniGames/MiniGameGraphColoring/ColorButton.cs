/*
 * A selectable paint swatch for the graph-colouring mini game. It draws one shared button sheet
 * tinted with one of five named colours. A click moves the game entity from the colour bubble to
 * the paint bubble. If the button is not already selected, the click tells the entity to select
 * this colour and plays the toOn transition. The select sound plays on every click. Finished
 * transitions settle on the static on or off frame. Nothing in this class sets Selected or starts
 * toOff.
 */
using System.Collections.Generic;
using GramMetrics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GramMetrics.States;


namespace GramMetrics.MiniGames.MiniGameGraphColoring {
    class ColorButton : AnimatingSpriteEntity {
        protected static readonly Color _red     = new Color(222, 66, 55);
        protected static readonly Color _blue    = new Color(49, 164, 210);
        protected static readonly Color _yellow  = new Color(247, 219, 23);
        protected static readonly Color _green   = new Color(71, 177, 104);
        protected static readonly Color _purple  = new Color(235, 201, 209);

        protected static readonly Dictionary<string, Color> _colorNames = new Dictionary<string, Color>{
            {"red", _red},
            {"blue", _blue},
            {"yellow", _yellow},
            {"green", _green},
            {"purple", _purple}
        };

        internal Color Color { get; set; }
        internal bool Selected { get; set; }

        protected MiniGameGraphColoringEntity _gameEntity;

        internal ColorButton(GramGame game, MiniGameState state, Vector2 position, string color, MiniGameGraphColoringEntity gameEntity) :
            base(game, state, "Textures\\graphcolor\\graphcolorbuttonanim2", position, 67, 67) {
            // A colour name outside the five keys makes the dictionary lookup throw
            // KeyNotFoundException.
            this.Color = _colorNames[color];
            this.Selected = false;
            _gameEntity = gameEntity;

            AddAnimation("off",     128, 128, 1, 0,   0, 1f, false);

            AddAnimation("toOn",    384, 128, 3, 128, 0, 60f, false);
            AddAnimation("toOff",   384, 128, 3, 128, 128, 60f, false);

            AddAnimation("on",      128, 128, 1, 0,   128, 1f, false);

            // Stopped on the off frame, so the button starts drawn unselected until a click starts
            // toOn.
            CurrentAnimation = "off";
            StopAnimation();
        }

        internal override void OnClick(int x, int y) {
            if (_gameEntity.CurrentBubbleState == MiniGameGraphColoringEntity.BubbleState.ColorBubble) {
                _gameEntity.SetBubbleState(MiniGameGraphColoringEntity.BubbleState.PaintBubble);
            }
            if (Selected == false) {
                // Inside this branch Selected is false, so the entity is always asked to select
                // this button.
                _gameEntity.SetSelectedColor(this, !Selected);
                this.CurrentAnimation = "toOn";
                this.StartAnimation();
            }

			SoundManager.SoundManager.Instance.PlaySound("graph_SelectPaint", false);
        }

        /// <summary>
        /// Checks CurrentAnimation rather than the argument, swapping each finished transition for
        /// its resting frame; any other animation is left unchanged.
        /// </summary>
        public override void OnAnimationEnd(string icurrentAnimation, GameTime gameTime) {
            if (this.CurrentAnimation == "toOn") {
                this.CurrentAnimation = "on";
                return;
            } else if (this.CurrentAnimation == "toOff") {
                this.CurrentAnimation = "off";
                return;
            }
        }

        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch) {
            if( CurrentAnimation != null ){
                // Draws the current frame of the shared sheet tinted by this button's colour; with
                // no current animation nothing is drawn.
                spriteBatch.Draw(_texture, _rect, Animations[CurrentAnimation].CurrentFrame, this.Color);
            }
        }
    }
}
