/*
 * Plays a list of full-screen image slides with voice-overs over a black background. Each slide
 * fades in, holds for its duration and then fades out. Update drives UpdateSlideshow and pops the
 * state once the index passes the last slide, and a click steps forward while honouring each
 * slide's skippable flag. _pendingSlide encodes the phase: equal to _currentSlide means fading in,
 * int.MaxValue means showing, and any other value is the target of a running fade-out. Slides must
 * be added with CreateSlide before the show runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GramMetrics;
using GramMetrics.Entities;


namespace GramMetrics.States
{
    internal class SlideshowState : State
    {
        private const float FADE_DURATION = 0.5f;
        private Texture2D _bckgrnd;
        private Rectangle _bckgrndRect;
        private List<Slide> _slides;
        /// <summary>
        /// Both start at 0, so the first update begins the first slide's fade-in.
        /// </summary>
        private int _currentSlide, _pendingSlide;

        public SlideshowState()
        {
            // Clicks anywhere are routed to OnClick.
            AddEntity(new ClickSnagger(this, OnClick));

            _slides = new List<Slide>();
            _currentSlide = 0;
            _pendingSlide = 0;

            // A 1x1 black texture stretched to the window size as it is at construction.
            _bckgrnd = new Texture2D(GramGame.Instance.GraphicsDevice, 1, 1);
            _bckgrnd.SetData(new[] { Color.Black });
            _bckgrndRect = new Rectangle(0, 0, GramGame.Instance.Window.ClientBounds.Width, GramGame.Instance.Window.ClientBounds.Height);
        }

        internal void OnClick(int x, int y)
        {
            StepForward(true);
        }

        public override void LoadContent(ContentManager content)
        {
            
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (!UpdateSlideshow(gameTime))
                Game.PopState();
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            spriteBatch.Draw(_bckgrnd, _bckgrndRect, Color.Black);

            // Once the index passes the last slide, only the black background is drawn.
            if (_currentSlide < _slides.Count)
                _slides.ElementAt(_currentSlide).Draw(spriteBatch);

            spriteBatch.End();
        }

        public void CreateSlide(ContentManager content, String filename, String soundName, float duration, bool skippable)
        {
            _slides.Add(new Slide(content, filename, soundName, duration, skippable));
        }

        public void CreateSlide(ContentManager content, String filename, String soundName, float duration, float fadeIn, float fadeOut, bool skippable)
        {
            _slides.Add(new Slide(content, filename, soundName, duration, fadeIn, fadeOut, skippable));
        }

        /// <summary>
        /// Returns false only after the last slide is done. A finished fade-in marks the slide as
        /// showing and starts its voice-over. A finished fade-out moves to the pending index but
        /// leaves _pendingSlide equal to it, so the next update starts that slide's fade-in.
        /// </summary>
        protected bool UpdateSlideshow(GameTime gameTime)
        {
            if (_currentSlide < _slides.Count)
            {
                if (_pendingSlide != int.MaxValue)
                {
                    if (_pendingSlide == _currentSlide)
                    {
                        if (!_slides.ElementAt(_currentSlide).FadeIn(FADE_DURATION, gameTime))
                        {
                            _pendingSlide = int.MaxValue;
                            _slides.ElementAt(_currentSlide).VoiceOverSoundInstance.Play();
                        }
                    }
                    else
                    {
                        if (!_slides.ElementAt(_currentSlide).FadeOut(FADE_DURATION, gameTime))
                        {
                            _currentSlide = _pendingSlide;
                        }
                    }

                } else
                    if (!_slides.ElementAt(_currentSlide).Update(gameTime))
                    {
                        _slides.ElementAt(_currentSlide).VoiceOverSoundInstance.Stop();
                        StepForward(false);
                    }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The voice-over is stopped only when the slide may be skipped; a click on a
        /// non-skippable slide leaves it playing.
        /// </summary>
        protected bool StepForward(bool honourSkippable)
        {
            if (_currentSlide < _slides.Count && (!honourSkippable || _slides.ElementAt(_currentSlide).IsSkippable))
                _slides.ElementAt(_currentSlide).VoiceOverSoundInstance.Stop();
            return JumpTo(_currentSlide + 1, honourSkippable);
        }

        /// <summary>
        /// Ignored and returns true while any fade is running, so clicks during a fade do nothing.
        /// Otherwise it returns whether the index names an existing slide.
        /// </summary>
        protected bool JumpTo(int index, bool honourSkippable)
        {
            if (_pendingSlide != int.MaxValue)
                return true;

            if (_currentSlide < _slides.Count)
            {
                if (!honourSkippable || _slides.ElementAt(_currentSlide).IsSkippable )
                {
                    _pendingSlide = index;

                    // Resets the timer so the fade-out measures from zero. A refused skip leaves
                    // the slide's duration running.
                    _slides.ElementAt(_currentSlide).SetElapsed(0.0f);
                }
            }

            return (index < _slides.Count);
        }

        /// <summary>
        /// Stops any playing voice-over and frees the background texture.
        /// </summary>
        public override void Exit()
        {
            if (_currentSlide < _slides.Count)
                _slides.ElementAt(_currentSlide).VoiceOverSoundInstance.Stop();
            _bckgrnd.Dispose();
        }

        /// <summary>
        /// One _elapsed timer per slide serves the fade-in, the hold and the fade-out in turn.
        /// </summary>
        private class Slide
        {
            private TexturedRectangle _image;
            private float _duration, _elapsed, _fadeInDuration, _fadeOutDuration;

            public SoundEffectInstance VoiceOverSoundInstance { get; set; }

            /// <summary>
            /// Both fades default to FADE_DURATION, 0.5 seconds.
            /// </summary>
            public Slide(ContentManager content, String filename, String soundName, float duration, bool skippable) : this(content, filename, soundName, duration, FADE_DURATION, FADE_DURATION, skippable)
            {
            }

            public Slide(ContentManager content, String filename, String soundName, float duration, float fadeInDuration, float fadeOutDuration, bool skippable)
            {

                _image = new TexturedRectangle(content, filename, 0, 0, GramGame.Instance.Window.ClientBounds.Width, GramGame.Instance.Window.ClientBounds.Height);
                // Every slide loads its image and creates its voice-over instance when it is
                // added, before the show starts.
                VoiceOverSoundInstance = content.Load<SoundEffect>(soundName).CreateInstance();

                // Starts invisible until its fade-in runs.
                _image.alpha = 0f;
                _duration = duration;
                _elapsed = 0f;
                IsSkippable = skippable;
                _fadeInDuration = fadeInDuration;
                _fadeOutDuration = fadeOutDuration;
            }

            public bool IsSkippable { get; set; }

            public void SetElapsed(float elapsed)
            {
                _elapsed = elapsed;
            }

            public void Draw(SpriteBatch spriteBatch)
            {
                _image.draw(spriteBatch);
            }

            public bool Update(GameTime gameTime)
            {
                // Pins alpha to 1, since the last fade-in frame can leave it above 1, for example
                // 1.03.
                _image.alpha = 1f;
                _elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The timer still holds the fade-in time, so with duration 5 and a 0.5 fade the
                // slide holds for about 4.5 s. A duration of 0 or less never times out and waits
                // for a click.
                if ((_duration > 0) && (_elapsed > _duration))
                {
                    _elapsed = 0;
                    return false;
                }

                return true;
            }

            public bool FadeIn(float fadeDuration, GameTime gameTime)
            {
                _elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                _image.alpha = _elapsed / _fadeInDuration;

                return (_elapsed < _fadeInDuration);
            }

            public bool FadeOut(float fadeDuration, GameTime gameTime)
            {
                _elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Alpha falls from 1 and can dip below 0 on the last frame.
                _image.alpha = 1f-(_elapsed / _fadeOutDuration);

                return (_elapsed < _fadeOutDuration);
            }
        }
    }
}
