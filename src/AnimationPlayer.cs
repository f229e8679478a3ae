/*
 * Plays an Animation by tracking the current frame index and the time spent on it. PlayAnimation
 * switches animations, and each Draw advances the time through NextRect before drawing that frame.
 * As a struct, a copy keeps its own frame and time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    struct AnimationPlayer
    {
        private Animation animation;
        private int frameIndex;
        private float time;

        public Animation Animation
        {
            get { return animation; }
        }

        public int FrameIndex
        {
            get { return frameIndex; }
        }

        /// <summary>
        /// A zero origin makes rotation and scaling pivot on the frame's top-left corner.
        /// </summary>
        public Vector2 Origin
        {
            get
            {
                return Vector2.Zero;
            }
        }

        public void PlayAnimation(Animation animation)
        {
            // If this animation is already running, do not restart it.
            if (this.Animation == animation)
                return;

            // Start the new animation.
            this.animation = animation;
            this.frameIndex = 0;
            this.time = 0.0f;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Color color, float rotation, float scale)
        {
            // A default-constructed player has no animation until PlayAnimation is called.
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            Rectangle source = NextRect(gameTime); 

            spriteBatch.Draw(Animation.Texture, position, source, color, rotation, Origin, scale, spriteEffects, 0.0f);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Color color, float scale)
        {
            this.Draw(gameTime, spriteBatch, position, spriteEffects, color, 0.0f, scale);
        }

        public Rectangle NextRect(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // This loops rather than stepping once, so a long gap skips several frames. With
            // FrameTime 0.1 and 0.35 s accumulated, it advances three frames and leaves 0.05.
            while (time > Animation.FrameTime)
            {
                // Advance the frame index; either wrap or clamp the value.
                time -= Animation.FrameTime;
                if (Animation.IsLooping)
                {
                    // Wraps after the last frame: with 4 frames, index 3 becomes 0.
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                }
                else
                {
                    // A non-looping animation stops on its last frame.
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                }
            }

            // Frames are read from a single row starting at y 0.
            Rectangle source = new Rectangle(FrameIndex * Animation.FrameWidth, 0, Animation.FrameWidth, Animation.FrameHeight);

            return source;
        }
    }
}
