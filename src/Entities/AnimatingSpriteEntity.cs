/*
 * Extends a sprite entity with a table of named frame animations. One of them is current at a time
 * and supplies the source rectangle drawn each frame. The sealed Think advances the current
 * animation and then calls the AnimationThink hook, so subclasses put their per-frame logic there.
 * When Update on the current animation reports an end, a non-looping animation is stopped and
 * OnAnimationEnd is called with its name. Animations must be added by name before they can be
 * selected, and the first one added becomes current.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace GramMetrics.Entities
{
    class AnimatingSpriteEntity : SpriteEntity
    {
        private string currentAnimation;
        public string CurrentAnimation
        {
            get { return currentAnimation; }

            // Unknown names throw. Selecting a different animation resets it, while reassigning
            // the current name keeps its progress.
            set 
            { 
                if (!Animations.ContainsKey(value)) throw new Exception("Invalid animation specified.");
                if (currentAnimation == null || !currentAnimation.Equals(value))
                {
                    currentAnimation = value;
                    Animations[currentAnimation].Reset();
                }
            }
        }

        /// <summary>
        /// Reads and writes the frame of the current animation, so an animation must be selected
        /// first.
        /// </summary>
        public int CurrentFrame
        {
            get { return Animations[currentAnimation].CurrentFrameNumber; }
            set { Animations[currentAnimation].CurrentFrameNumber = value; }
        }

        public void RestartCurrentAnimation()
        {
            Animations[currentAnimation].Reset();
        }

        public Dictionary<string, Animation> Animations = new Dictionary<string, Animation>();
        protected bool updateAnimation = true;

        internal AnimatingSpriteEntity(GramGame game, GramMetrics.States.State state, string textureName)
            : this(game, state, textureName, new Vector2(0,0))
        {}

        internal AnimatingSpriteEntity(GramGame game, GramMetrics.States.State state, string textureName, Vector2 iPosition)
            : base(game, state, textureName, iPosition)
        {
            
        }

        internal AnimatingSpriteEntity(GramGame game, GramMetrics.States.State state, string textureName, Vector2 iPosition, int width, int height)
            : base(game, state, textureName, iPosition, width, height)
        {
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name. The first animation added becomes current
        /// through the setter, which also resets it.
        /// </summary>
        public void AddAnimation(string name, int width, int height, int numFrames, int xOffset, int yOffset, float ifps)
        {
            Animations.Add(name, new Animation(width, height, numFrames, xOffset, yOffset, ifps));

            if (Animations.Count() == 1)
                CurrentAnimation = name;
        }

        public void AddAnimation(string name, int width, int height, int numFrames, int xOffset, int yOffset, float ifps, bool isLooping)
        {
            Animations.Add(name, new Animation(width, height, numFrames, xOffset, yOffset, ifps, isLooping));

            if (Animations.Count() == 1)
                CurrentAnimation = name;
        }

        /// <summary>
        /// The flag is set after the update call, so that call advances the animation only if it
        /// was already running. On a stopped entity it at most picks a default animation.
        /// </summary>
        public void StartAnimation()
        {
            UpdateAnimation(Game.CurrentTime);
            updateAnimation = true;
        }
        public void StopAnimation()
        {
            updateAnimation = false;
        }

        /// <summary>
        /// Switches without Reset, so the animation resumes from whatever frame it was left on.
        /// </summary>
        public void SetCurrentAnimationNoReset(string newAnim)
        {
            if (!Animations.ContainsKey(newAnim)) throw new Exception("Invalid animation specified.");
            if (currentAnimation == null || !currentAnimation.Equals(newAnim))
            {
                currentAnimation = newAnim;
            }
      
        }

        public void UpdateAnimation(GameTime gameTime)
        {
            // Hidden entities neither advance nor pick an animation.
            if (!DrawMe) return;
            if (currentAnimation == null)
            {
                if (Animations.Keys.Count == 0) return; //nothing to animate!

                string[] tmpArr = new string[Animations.Keys.Count];
                Animations.Keys.CopyTo(tmpArr, 0);

                // Falls back to the first key in the dictionary's enumeration order.
                currentAnimation = tmpArr[0];
            }

            // A true result from Update is taken as the end of a cycle.
            if (updateAnimation && Animations[currentAnimation].Update(gameTime))
            {
                if (!Animations[currentAnimation].IsLooping)
                {
                    StopAnimation();
                }
                OnAnimationEnd(currentAnimation, gameTime);
            }
        }


        protected sealed override void Think(GameTime gameTime)
        {
            UpdateAnimation(gameTime);
            AnimationThink(gameTime);
        }


        protected virtual void AnimationThink(GameTime gameTime)
        {
        }

        ///when current animation ends
        public virtual void OnAnimationEnd(string icurrentAnimation, GameTime gameTime)
        {
            
        }

        public bool IsUpdating
        {
            get { return updateAnimation; }
        }
        public override void DrawSprites(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (currentAnimation != null)
                spriteBatch.Draw(_texture, _rect, Animations[currentAnimation].CurrentFrame, Color.White);
        }
    }
}
