/*
 * Describes a sprite-sheet animation: a texture whose frames sit side by side in one row, each
 * frameWidth wide, plus a per-frame duration and a looping flag. AnimationPlayer reads these
 * values to pick the source rectangle for each drawn frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    class Animation
    {
        private Texture2D texture;
        private float frameTime;
        private bool isLooping;
        private int frameWidth;
        private int frameHeight;


        public Texture2D Texture
        {
            get { return texture; }
        }
        public float FrameTime
        {
            get { return frameTime; }
        }

        public bool IsLooping
        {
            get { return isLooping; }
        }

        public int FrameCount
        {
            // Integer division drops leftover columns: a 100-pixel-wide texture with 32-pixel
            // frames gives 3 frames. A frame width of 0 throws DivideByZeroException.
            get { return Texture.Width/FrameWidth; }
        }

        public int FrameWidth
        {
            get { return frameWidth; }
        }

        public int FrameHeight
        {
            get { return frameHeight; }
        }


        public Animation(Texture2D texture, float frameTime, bool isLooping, int frameWidth, int frameHeight)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
        }
    }
}
