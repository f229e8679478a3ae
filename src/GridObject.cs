/*
 * Wraps an animated sprite with a screen position and a facing vector, and answers position and
 * overlap queries against its frame-sized bounding box. Both constructors store the animation and
 * start it on animPlayer. The second one also sizes a grid of short cells to the frame and fills
 * it with one of two generators. The bounding box, the point test and the generators read frame
 * sizes through animPlayer.Animation, so PlayAnimation has to run before any of them, as both
 * constructors ensure.
 */
using Microsoft.Xna.Framework;

namespace WindowsGame1
{
    class GridObject
    {
        public AnimationPlayer animPlayer; //contains the Animation you pass in at the start
        public Animation anim;
        public Vector2 drawPosition;
        /// <summary>
        /// Starts as (0, 1), the same vector that FaceUp sets.
        /// </summary>
        public Vector2 facing = new Vector2(0, 1);
        /// <summary>
        /// Only the second constructor allocates this, and the generator methods write into it, so
        /// it must already be allocated before they run.
        /// </summary>
        public short[,] collisionMap; //if we're generating a map
        public int collisionGridSize;

        public GridObject(Animation _anim, Vector2 _drawPosition)
        {
            //Constructor with no map generation
            anim = _anim;
            animPlayer.PlayAnimation(anim);
            drawPosition = _drawPosition;
        }

        /// <summary>
        /// useTile 1 marks every cell the frame covers, 2 marks cells by texture alpha, and any
        /// other value leaves every cell at 0. Each dimension gets one extra cell: a 64-wide frame
        /// with _gridSize 16 gives 64 / 16 + 1 = 5 columns.
        /// </summary>
        public GridObject(Animation _anim, Vector2 _drawPosition, int _gridSize, short useTile)
        {
            //Constructor with map generation
            collisionGridSize = _gridSize;
            anim = _anim;
            animPlayer.PlayAnimation(anim);
            drawPosition = _drawPosition;
            collisionMap = new short[(animPlayer.Animation.FrameWidth / _gridSize) + 1, (animPlayer.Animation.FrameHeight / _gridSize) + 1];
            if (useTile == 1)
            {
                GenerateCollisionMapTile(_gridSize);
            }
            else if (useTile == 2)
            {
                GenerateCollisionMap(_gridSize);
            }
        }

        #region Convenience Methods

        public Vector2 CenterCharacterPosition()
        {
            return drawPosition + new Vector2(anim.FrameWidth / 2, anim.FrameHeight / 2);
        }

        public void FaceUp()
        {
            facing = new Vector2(0, 1);
        }

        public void FaceRight()
        {
            facing = new Vector2(1, 0);
        }

        public void FaceDown()
        {
            facing = new Vector2(0, -1);
        }

        public void FaceLeft()
        {
            facing = new Vector2(-1, 0);
        }

        public int GridPositionX()
        {
            // X is truncated to an int before the integer division, so 95.7 gives 95 / 30 = 3.
            return (int)drawPosition.X / 30;
        }

        public int GridPositionY()
        {
            return (int)drawPosition.Y / 30;
        }

        public BoundingBox GetBoundingBox()
        {
            // Z is 0 on both corners, so the box is flat and its tests work in the X-Y plane only.
            return new BoundingBox(new Vector3(drawPosition, 0.0f), new Vector3(drawPosition.X + animPlayer.Animation.FrameWidth, drawPosition.Y + animPlayer.Animation.FrameHeight, 0.0f));
        }

        public BoundingBox GetBoundingBox(Vector2 worldTransform)
        {
            Vector3 Transform = new Vector3(worldTransform, 0.0f);
            // Both corners are shifted by the same offset, so the box keeps its size and only
            // moves by worldTransform.
            return new BoundingBox(new Vector3(drawPosition, 0.0f) + Transform, new Vector3(drawPosition.X + animPlayer.Animation.FrameWidth, drawPosition.Y + animPlayer.Animation.FrameHeight, 0.0f) + Transform);
        }

        public bool CollideBox(BoundingBox target)
        {
            if (GetBoundingBox().Intersects(target))
            {
                return true; //handle collide
            }
            else
            {
                return false;
            }
        }

        public bool BoxCollidesSphere(BoundingSphere target)
        {
            if (GetBoundingBox().Intersects(target))
            {
                return true; //handle collide
            }
            else
            {
                return false;
            }
        }

        public bool PointInBox(Vector2 target)
        {
            // The edges are inclusive: a point lying exactly on Min or Max counts as inside.
            if (target.X >= (GetBoundingBox().Min.X) && target.X <= (GetBoundingBox().Max.X) && target.Y >= (GetBoundingBox().Min.Y) && target.Y <= (GetBoundingBox().Max.Y))
            {
                return true; //handle collide
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Collision Detection

        /// <summary>
        /// Samples every fifth pixel of the frame-sized area at the texture's top-left corner. Rows
        /// are indexed with the full texture width as stride. A cell becomes 1 when any of its
        /// samples is fully opaque (alpha 255); cells whose samples are all partly transparent keep
        /// their value.
        /// </summary>
        public void GenerateCollisionMap(int GridSize)
        {
            int WidthContent = animPlayer.Animation.Texture.Width;
            int LengthContent = animPlayer.Animation.Texture.Height;
            Color[] FullContent = new Color[WidthContent * LengthContent];
            animPlayer.Animation.Texture.GetData<Color>(FullContent);

            for (int x = 0; x < animPlayer.Animation.FrameWidth; x += 5)
            {
                for (int y = 0; y < animPlayer.Animation.FrameHeight; y += 5)
                {
                    if (FullContent[x + y * WidthContent].A == 255)
                    {
                        //put a tile in this grid
                        collisionMap[x / GridSize, y / GridSize] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Marks every cell the frame overlaps, with no look at the pixels. Because it steps by 5,
        /// every cell is reached only while GridSize is at least 5.
        /// </summary>
        public void GenerateCollisionMapTile(int GridSize)
        {
            for (int x = 0; x < animPlayer.Animation.FrameWidth; x += 5)
            {
                for (int y = 0; y < animPlayer.Animation.FrameHeight; y += 5)
                {
                    //put a tile in this grid
                    collisionMap[x / GridSize, y / GridSize] = 1;
                }
            }
        }

        /// <summary>
        /// Visits every pixel, so each cell the frame touches becomes -1, overwriting any 1s left
        /// by the other generators.
        /// </summary>
        public void GenerateBlankCollisionMap(int GridSize)
        {
            for (int x = 0; x < animPlayer.Animation.FrameWidth; x++)
            {
                for (int y = 0; y < animPlayer.Animation.FrameHeight; y++)
                {
                    //put a tile in this grid on the collisionMap
                    collisionMap[x / GridSize, y / GridSize] = -1;
                }
            }
        }

        #endregion Collision Detection
    }
}
