/*
 * A clickable card for the binary mini-game. It shows a dot texture while face up and not
 * animating, and it plays a flip animation from a shared sprite sheet. The constructor creates a
 * BinaryDigit below the card and registers it with the state. FlipCard, ResetCard, SetVisibility
 * and Die each forward to that digit so the pair stays in step. Clicks are handed to the owning
 * MiniGameBinaryEntity.
 */
using GramMetrics.Entities;
using GramMetrics.SoundManager;
using GramMetrics.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.MiniGames.MiniGameBinary
{
    class BinaryDigitCard : AnimatingSpriteEntity
    {
        /// <summary>
        /// Value given at construction and exposed read-only through CardValue.
        /// </summary>
        private int _cardValue;
        private Texture2D _textureFlipped;
        private MiniGameBinaryEntity _gameEntity;

        

        internal bool DotsFaceUp { get; set; }
        internal bool CardShowing { get; set; }

        internal int CardValue
        {
            get { return _cardValue; }
        }

        internal BinaryDigit BinaryDigit { get; set; }

        internal BinaryDigitCard(GramGame game, MiniGameState state, string textureName, Vector2 position, int value, MiniGameBinaryEntity gameEntity, int width, int height) : base(game, state, "Textures\\binary\\BinaryCardAnim", position, width,height)
        {
            DotsFaceUp = true;
            CardShowing = true;
            DrawMe = true;
            DrawOrder = 99;

            _textureFlipped = Game.Content.Load<Texture2D>(textureName);
            _cardValue = value;
            _gameEntity = gameEntity;

            // The digit sits 30 pixels right of the card's left edge and 10 pixels below its
            // bottom, using the height of _rect.
            var digitX = position.X + 30;
            var digitY = position.Y + _rect.Height + 10;
            BinaryDigit = new BinaryDigit(game, state, new Vector2(digitX, digitY), this);

            AddAnimation("flipper", 1620, 200, 9, 0, 0, 15f, false);
            // The flip animation is registered stopped so that the card starts still.
            StopAnimation();

            BinaryDigit.AddAnimation("to0", 1024, 128, 8, 0, 0, 15f, false);
            BinaryDigit.AddAnimation("to1", 1024, 128, 8, 0, 128, 15f, false);
            BinaryDigit.StopAnimation();

            // The card creates the digit, so the card is also responsible for killing it in Die.
            State.AddEntity(BinaryDigit);
        }

        /// <summary>
        /// DotsFaceUp toggles on every call, but the animation restarts only when it is not already
        /// running, so a second click during a flip changes the face without restarting the motion.
        /// </summary>
        internal void FlipCard()
        {
            SoundManager.SoundManager.Instance.PlaySound("flip", true);
            DotsFaceUp = !DotsFaceUp;

            if (!IsUpdating)
            {
                RestartCurrentAnimation();
                StartAnimation();
                RestartCurrentAnimation();
                StartAnimation();
            }

            if (!BinaryDigit.IsUpdating)
            {
                BinaryDigit.StartAnimation();
            }
            
            // Runs on every flip, whether or not the digit's animation was already running.
            BinaryDigit.FlipDigit();
        }

        /// <summary>
        /// Sound and animation play only when the card is face down; the card always ends face up
        /// and the digit is always reset.
        /// </summary>
        internal void ResetCard()
        {
            if (!DotsFaceUp)
            {
                SoundManager.SoundManager.Instance.PlaySound("flip", true);

                RestartCurrentAnimation();
                StartAnimation();
                
                BinaryDigit.CurrentAnimation = "to1";
                BinaryDigit.RestartCurrentAnimation();
                BinaryDigit.StartAnimation();
            }

            DotsFaceUp = true;
            BinaryDigit.ResetDigit();
        }

        /// <summary>
        /// The card and its digit can be shown or hidden independently.
        /// </summary>
        internal void SetVisibility(bool cardVisible, bool digitVisible)
        {
            CardShowing = cardVisible;
            DrawMe = cardVisible;
            BinaryDigit.SetVisible(digitVisible);
        }

        internal override void OnClick(int x, int y)
        {
            _gameEntity.BinaryDigitValueChanged(this);
        }

        protected override void AnimationThink(GameTime gameTime)
        {
            if (!CardShowing)
                return;
        }

        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            base.DrawSprites(gameTime, spriteBatch);

            // The dot face is drawn over the animation frame only while the card is face up and no
            // flip is playing.
            if (DotsFaceUp && (!updateAnimation))
            {
                spriteBatch.Draw(_textureFlipped, _rect, Color.White);
            }
        }

        public override void Die()
        {
            BinaryDigit.Die();
            base.Die();
        }
    }
}
