/*
 * Plays the intro as a slideshow of six slides, each pairing a texture with a voice-over clip and
 * a length in seconds, with extra timing arguments on the last. Holding Escape pops the state
 * instead of updating it. Exit always queues the scene after the opening, so skipping with Escape
 * leads there too. Any pop, including the one made by ChangeState, queues that scene.
 */
using GramMetrics.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GramMetrics.States {
    class OpeningState : SlideshowState {
        public override void LoadContent(ContentManager content) {
            CreateSlide(content, "Textures\\Intro\\page0",  "Sound\\IntroVoiceOver\\page0",  11.0f, true);
            CreateSlide(content, "Textures\\Intro\\page1",  "Sound\\IntroVoiceOver\\page1",  11.0f, true);
            CreateSlide(content, "Textures\\Intro\\page2",  "Sound\\IntroVoiceOver\\page2",  17.0f, true);
            CreateSlide(content, "Textures\\Intro\\page3",  "Sound\\IntroVoiceOver\\page3",  17.0f, true);
            CreateSlide(content, "Textures\\Intro\\page4",  "Sound\\IntroVoiceOver\\page4",  28.0f, true);
            CreateSlide(content, "Textures\\Intro\\page5",  "Sound\\IntroVoiceOver\\page5",   8.0f, 1, 3.0f, true);
        }

        public override void Update(GameTime gameTime) {
            // escape
            if( Microsoft.Xna.Framework.Input.Keyboard.GetState(PlayerIndex.One).IsKeyDown( Microsoft.Xna.Framework.Input.Keys.Escape ) ) {
                this.Game.PopState();
            } else {
                base.Update(gameTime);
            }            
        }

        public override void Exit() {
            base.Exit();
            // The follow-on scene is pushed from Exit, so it joins the stack on the next list
            // update after this state is removed.
            Game.PushState(new AfterOpeningBeforeBinary());
        }
    }
}
