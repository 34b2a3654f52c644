/*
 * Drives a done button through a press, verdict and release cycle. A click while the button is
 * idle on onpress asks the delegate to check the answer and starts the press animation. When
 * onpress ends, IsCorrect picks the green or red frame and sound, and a reset deadline is set
 * ResetTime milliseconds ahead. AnimationThink starts onrelease once that deadline passes, and
 * when onrelease ends the button stops on onpress, ready for another click. IsCorrect must
 * therefore hold the verdict before the press animation finishes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GramMetrics.States;
using GramMetrics.SoundManager;

namespace GramMetrics.Entities {
    public interface IDoneButtonDelegate {
        void CheckAnswer();
    }

    class DoneButtonEntity : AnimatingSpriteEntity {
        IDoneButtonDelegate _gameEntity;
        public bool IsCorrect { get; set; }
        public int NextResetTime { get; set; }
        public int ResetTime { get; set; }

        /// <summary>
        /// Chains to the scaled constructor with a scale of 1.0, so the sprite keeps the size
        /// reported by the base class.
        /// </summary>
        internal DoneButtonEntity(GramGame game, MiniGameState state, Vector2 iPosition, IDoneButtonDelegate gameEntity) 
                                : this(game, state, iPosition, gameEntity, 1.0) {

            this.ResetTime = 1500;
            NextResetTime  = -1;
        }

        internal DoneButtonEntity(GramGame game, MiniGameState state, Vector2 iPosition, IDoneButtonDelegate gameEntity, double scale) 
            : base(game, state, "Textures\\doneButton", iPosition) {
            this._gameEntity    = gameEntity;
            // The cast truncates toward zero, so a 75-pixel width at scale 0.5 becomes 37, not 38.
            this._rect.Width    = (int)(_rect.Width * scale);
            this._rect.Height   = (int)(_rect.Height * scale);

            this.ResetTime      = 1500;
            NextResetTime       = -1;

            this.DrawOrder      = 1;
        }

        internal DoneButtonEntity(GramGame game, MiniGameState state, Vector2 iPosition, IDoneButtonDelegate gameEntity, int width, int height, string texture)
            : base(game, state, texture, iPosition, width, height) {
            this._gameEntity    = gameEntity;
            this.ResetTime      = 1500;
            NextResetTime       = -1;

            this.DrawOrder      = 1;
        }        

        protected override void AnimationThink( GameTime gameTime ){
            // A value of -1 means no reset is pending, so the release animation starts only after
            // a verdict has set a deadline.
            if (NextResetTime > 0) {
                if (NextResetTime < gameTime.TotalGameTime.TotalMilliseconds) {
                    NextResetTime               = -1;
                    this.CurrentAnimation       = "onrelease";
                    StartAnimation();
                }
            } 
        }

        public override void OnAnimationEnd(string icurrentAnimation, GameTime gameTime){
            // When we have finished animating the onpress sequence we
            // check to see if we got the right answer and let the user
            // know by animation back up.			            
            if (icurrentAnimation == "onpress") {
                // At 10,000 ms of game time with the default ResetTime of 1500, the release
                // animation starts once game time passes 11,500 ms.
                NextResetTime           = (int)gameTime.TotalGameTime.TotalMilliseconds + ResetTime;
                if (IsCorrect == true){
                    SoundManager.SoundManager.Instance.PlaySound("doneGreen", false);                      
                    this.CurrentAnimation   = "ongreen";
                } else {
                    SoundManager.SoundManager.Instance.PlaySound("doneRed", false);                      
                    this.CurrentAnimation   = "onred";
                }
                // Stopping holds the green or red frame on screen until AnimationThink starts
                // onrelease.
                StopAnimation();
                
            } else if (icurrentAnimation == "onrelease"){
                this.CurrentAnimation = "onpress";               
                // Stopping on onpress puts the button back in the only state in which OnClick
                // accepts a click.
                StopAnimation();                
            }
        }

        internal override void OnClick(int x, int y) {
			// The answer is checked, and the animation and sound start, only when the button is
			// idle at onpress.
				if (IsUpdating == false && CurrentAnimation == "onpress") {
					_gameEntity.CheckAnswer();
					SoundManager.SoundManager.Instance.PlaySound("doneButton", false);
                	StartAnimation();
				}
        }

        public bool IsAnimating {
            // True only while a verdict frame is showing; with no pending reset (-1) game time is
            // never below it, so this is false.
            get { return this.Game.CurrentTime.TotalGameTime.TotalMilliseconds < this.NextResetTime; } 
        }
    }
}
