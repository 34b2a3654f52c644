using Microsoft.Xna.Framework;

namespace GramMetrics.Entities
{
    /// <summary>
    /// Frames are cut left to right from one row of the sheet starting at the given offset; each
    /// frame is width / numFrames pixels wide.
    /// </summary>
    public class Animation // Loads and manages infromation about the spritesheet for an animation, making it easy to lay out animations across multiple lines of a spritesheet.
    {
        private Rectangle[] frames;
        private float frameLength = 0.2f; // Seconds. Makes animation adjustable based on effective fps.
        private float timer; // Count down timer until the next frame.
        private int currentFrame;

        public bool IsLooping { get; set; }

        public int FramesPerSecond // Wrapper getter and setter for frameLength to allow setting effective FPS.
        {
            // Integer truncation: a frame length of 0.3 s reads back as 3 FPS, not 3.33.
            get { return (int)(1 / frameLength); } // Converting to int
            set { frameLength = 1f / value; }
        }

        public Rectangle CurrentFrame
        {
            get { return frames[currentFrame]; } // Returns the currentFrame part of spritesheet to be drawn.
        }

        public int CurrentFrameNumber
        {
            get { return currentFrame; }
            set { currentFrame = value; }
        }

        /// <summary>
        /// Keeps the default 0.2 s frame length, which is 5 frames per second.
        /// </summary>
        public Animation(int width, int height, int numFrames, int xOffset, int yOffset) // Looping by default
        {
            frames = new Rectangle[numFrames];

            // Integer division drops any remainder, so a 100 pixel strip split into 3 frames gives
            // 33 pixel frames and the last pixel column is never shown.
            int frameWidth = width / numFrames;

            for (int i = 0; i < numFrames; i++) // Create all rectangles for each frame
            {
                frames[i] = new Rectangle(xOffset + (frameWidth * i), yOffset, frameWidth, height);
            }

            IsLooping = true;
        }

        public Animation(int width, int height, int numFrames, int xOffset, int yOffset, float ifps) // Not looping
        {
            // ifps is frames per second, so 10 gives 0.1 s per frame; zero gives an infinite
            // length and the frame never advances.
            frameLength = 1f / ifps;
            frames = new Rectangle[numFrames];

            int frameWidth = width / numFrames;

            for (int i = 0; i < numFrames; i++) // Create all rectangles for each frame
            {
                frames[i] = new Rectangle(xOffset + (frameWidth * i), yOffset, frameWidth, height);
            }

            IsLooping = false;
        }
        public Animation(int width, int height, int numFrames, int xOffset, int yOffset, float ifps, bool iIsLooping)
        {
            frameLength = 1f / ifps;
            frames = new Rectangle[numFrames];

            int frameWidth = width / numFrames;

            for (int i = 0; i < numFrames; i++) // Create all rectangles for each frame
            {
                frames[i] = new Rectangle(xOffset + (frameWidth * i), yOffset, frameWidth, height);
            }

            IsLooping = iIsLooping;
        }

        /// <summary>
        /// Returns true once per completed pass: when a looping animation wraps back to frame 0, or
        /// when a one-shot animation is already on its last frame and its time runs out.
        /// </summary>
        public bool Update(GameTime gameTime) // Updates the animation, managing frame advancement and looping.
        {
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds; // Update timer

            if (timer >= frameLength) // Time to update frame?
            {
                // The timer resets rather than subtracting the frame length, so leftover time is
                // dropped and at most one frame advances per update even after a long pause.
                timer = 0f;
                if (IsLooping)
                {
                    int prevFrame = currentFrame;
                    currentFrame = ++currentFrame % frames.Length; // Increment frame, wrapping around based on animation length.

                    if (currentFrame == 0 && prevFrame == frames.Length - 1)
                        return true;
                }
                else
                {
                    currentFrame++;
                    if(currentFrame >= frames.Length)
                    {
                        // A one-shot animation stays on its last frame, and every later frame tick
                        // returns true again.
                        currentFrame = frames.Length - 1;
                        return true;
                    }
                }
            }

            return false;
        }

        public void Reset()
        {
            currentFrame = 0;
            timer = 0;
        }

    } // class Animation
}
