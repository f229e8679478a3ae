/*
 * Follows a target point in world space and builds the view matrix that maps world coordinates to
 * screen pixels. Each Update stores the target as the destination, optionally clamps it inside the
 * map, moves position toward it and rebuilds transform. The matrix subtracts position, rotates,
 * adds origin and then scales, so the world point at position lands at origin times scale, the
 * screen centre. Callers read transform for drawing and can test objects against the same view
 * rectangle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    class Camera2D
    {
        // Camera view
        private float viewWidth, viewHeight;
        /// <summary>
        /// Half the viewport size in pixels, taken once in the constructor.
        /// </summary>
        private Vector2 screenCenter;

        //Camera properties
        public Vector2 position = Vector2.Zero;
        public float scale;

        public Vector2 destination = Vector2.Zero;
        private float moveSpeed;

        // Final view matrix
        public Matrix transform;

        //Camera rotation
        public float rotation;

        //Camera origin
        public Vector2 origin;

        public Camera2D(GraphicsDeviceManager _graphics, Vector2 _position, float _drawScale)
        {
            viewWidth = _graphics.GraphicsDevice.Viewport.Width;
            viewHeight = _graphics.GraphicsDevice.Viewport.Height;
            position = _position;
            screenCenter = new Vector2(viewWidth / 2, viewHeight / 2);
            scale = _drawScale;
            // With this step size, any gap up to a million world units is closed in one Update, so
            // the camera snaps straight to its destination.
            moveSpeed = 1000000;

            // Half the view in world units; an 800x600 viewport at scale 2 gives (200, 150).
            origin = screenCenter / scale;
        }

        public void Update(GameTime _gameTime, Vector2 _position, Vector2 mapSize, Vector2 screenSize, bool clamp)
        {
            this.destination = _position;

            if (clamp)
                ClampCamera(mapSize, screenSize);

            if (Vector2.Distance(position, destination) <= moveSpeed)
                this.position = destination;
            else
            {
                Vector2 direction = destination - position;
                direction.Normalize();
                this.position += direction * moveSpeed;
            }

            // Calculate camera matrix
            transform =
                Matrix.Identity *
                //Translate camera pos to camera origin
                Matrix.CreateTranslation(-position.X, -position.Y, 0) *
                // Apply rotation
                Matrix.CreateRotationZ(rotation) *
                // Move image to camera center
                Matrix.CreateTranslation(origin.X, origin.Y, 0) *
                //Apply scaling
                Matrix.CreateScale(new Vector3(scale, scale, 1));

            // Recomputed after the matrix is built, so a new scale reaches the origin term of
            // transform only on the next Update.
            origin = screenCenter / scale;
        }

        public bool IsObjectVisible(Vector2 _position, Texture2D _texture)
        {
            // Tests the object's box against position plus or minus origin; with position 500 and
            // origin 200, an object at X 250 and 64 px wide is visible, since 314 is not below
            // 300.
            if (_position.X + _texture.Width < position.X - origin.X || _position.X > position.X + origin.X)
                return false;

            if (_position.Y + _texture.Height < position.Y - origin.Y || _position.Y > position.Y + origin.Y)
                return false;

            return true;
        }

        public void ClampCamera(Vector2 mapSize, Vector2 screenSize)
        {
            // Keeps the view inside the map: screen 800, scale 2 and map 1000 clamp destination X
            // to between 200 and 800.
            destination.X = MathHelper.Clamp(destination.X, 0 + screenSize.X / scale * 0.5f, mapSize.X - screenSize.X / scale * 0.5f);
            destination.Y = MathHelper.Clamp(destination.Y, 0 + screenSize.Y / scale * 0.5f, mapSize.Y - screenSize.Y / scale * 0.5f);
        }



    }
}
