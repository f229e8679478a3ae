using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using WindowsGame1.Menus;

namespace WindowsGame1
{
    /* Player contains all the things that the user is affecting and the things they see*/
    class Player : GridObject
    {
        #region Variables
        //Controls and movement variables
        public PlayerIndex playerIndex;
        public Vector2 facing = Vector2.Zero;
        public string directionString = "DOWN";
        public GamePadState previousGamepad, currentGamepad;
        public Vector2 previousPosition;
        public Vector2 velocity;

        //Collision variables
        public float collisionOverlap = 1;

        //Animation variables
        public Animation left, right, down;
        public float turningArcNE = (float)(-Math.PI / 4.0);
        public float turningArcSE = (float)(Math.PI / 4.0);
        public float turningArcSW = (float)(3 * Math.PI / 4.0);
        public float turningArcNW = (float)(-3 * Math.PI / 4.0);

        //Misc Player Variables
        public float interactDistance = 30;
        public bool isWalking;
        public bool isInvestigating;
        public bool isWarping;
        public float speed = 1.25f , defaultSpeed = 1.25f;

        //Fight variables
        private Random Rand = new Random();
        public float lastFightDistance;
        public float nextFightDistance = 1000;
        public Vector2 lastFightPosition;
        public Vector2 lastExit;
        #endregion

        public Player(Animation _anim, Vector2 _drawPosition, int _gridSize, short useTile) : base(_anim, _drawPosition, _gridSize, useTile) 
        {
            lastFightPosition = _drawPosition;
            // The first fight comes sooner than later ones: Random.Next excludes its upper bound,
            // so this gives 200 to 499, while CheckEncounter later picks 300 to 1049.
            nextFightDistance = Rand.Next(200, 500);
        }

        /*Process controller input*/
        public void ProcessInput(KeyboardState previousK, KeyboardState currentK)
        {
            isInvestigating = false;
            // A stick at rest reads exactly zero. Only then does the D-pad apply, so the stick
            // always wins when both are used.
            Vector2 controllerMovement = currentGamepad.ThumbSticks.Left;
            velocity = Vector2.Zero;
            //If stick is not doing anything, check arrow input
            if (controllerMovement == Vector2.Zero)
            {
                controllerMovement = new Vector2();
                // The else-if chain lets one D-pad direction through at a time, so diagonals on
                // the pad are never produced; left beats right, which beats down, which beats up.
                if (currentGamepad.DPad.Left == ButtonState.Pressed) 
                    controllerMovement.X = -1;

                else if (currentGamepad.DPad.Right == ButtonState.Pressed) 
                    controllerMovement.X = 1;

                else if (currentGamepad.DPad.Down == ButtonState.Pressed) 
                    controllerMovement.Y = -1;

                else if (currentGamepad.DPad.Up == ButtonState.Pressed) 
                    controllerMovement.Y = 1;
            }

            //Move players and set direction for sprite animation
            if (controllerMovement.Length() >= .1f)
            {
                #region Directionals
                // Thumbstick Y grows upward but screen Y grows downward, so Y is flipped before it
                // becomes velocity and facing. The D-pad values above are written in stick terms
                // for the same reason.
                controllerMovement.Y = -controllerMovement.Y;
                velocity = controllerMovement * speed;
                // previousPosition is the rollback point for MoveBack, MoveBackX, MoveBackY and
                // the X/Y bounding boxes, so it must be stored before the position changes.
                previousPosition = drawPosition;
                facing = controllerMovement;
                // Facing is normalised so InteractPosition and InteractBox always reach exactly
                // interactDistance ahead, however far the stick is pushed.
                facing.Normalize();

                //Assign the animation that corresponds to the direction

                if (RotationTowardFacing() >= turningArcNE && RotationTowardFacing() < turningArcSE)
                {
                    animPlayer.PlayAnimation(right);
                    directionString = "RIGHT";
                }
                if (RotationTowardFacing() >= turningArcSE && RotationTowardFacing() < turningArcSW)
                {
                    animPlayer.PlayAnimation(down);
                    directionString = "DOWN";
                }
                // Left is the arc that wraps past PI to -PI, so it needs an or instead of an and.
                if (RotationTowardFacing() >= turningArcSW || RotationTowardFacing() < turningArcNW)
                {
                    animPlayer.PlayAnimation(left);
                    directionString = "LEFT";
                }
                if (RotationTowardFacing() >= turningArcNW && RotationTowardFacing() < turningArcNE)
                {
                    // The base animation passed to the constructor doubles as the walking-up
                    // animation.
                    animPlayer.PlayAnimation(anim);
                    directionString = "UP";
                }
                #endregion
            }

            if ((previousGamepad.Buttons.A == ButtonState.Released && currentGamepad.Buttons.A == ButtonState.Pressed) || MenuSystem.KeyPressed(previousK, currentK, Keys.Space)) 
                isInvestigating = true;
        }

        /*Process keyboard input*/
        public void ProcessInputKeyboard(KeyboardState previousK, KeyboardState currentK)
        {
            isInvestigating = false;

            Vector2 axis;
            axis = new Vector2();

            //Check arrow input
            if (currentK.IsKeyDown(Keys.Left))
                axis.X = -1;
            // When opposite keys are held together, the later check wins: right beats left and
            // down beats up.
            if (currentK.IsKeyDown(Keys.Right))
                axis.X = 1;
            if (currentK.IsKeyDown(Keys.Up))
                axis.Y = 1;
            if (currentK.IsKeyDown(Keys.Down))
                axis.Y = -1;

            velocity = Vector2.Zero;

            //Move players and set direction for sprite animation
            if (axis.Length() >= .1f)
            {
                #region Directionals
                // Arrow Up sets +1 in stick terms, so the same flip as the gamepad path turns it
                // into screen-up.
                axis.Y = -axis.Y;
                // A held diagonal is not normalised, so velocity length is speed times the square
                // root of 2 (about 1.77) instead of 1.25.
                velocity = axis * speed;
                previousPosition = drawPosition;
                facing = axis;
                facing.Normalize();

                //Assign the animation that corresponds to the direction

                if (RotationTowardFacing() >= turningArcNE && RotationTowardFacing() < turningArcSE)
                {
                    animPlayer.PlayAnimation(right);
                    directionString = "RIGHT";
                }
                if (RotationTowardFacing() >= turningArcSE && RotationTowardFacing() < turningArcSW)
                {
                    animPlayer.PlayAnimation(down);
                    directionString = "DOWN";
                }
                if (RotationTowardFacing() >= turningArcSW || RotationTowardFacing() < turningArcNW)
                {
                    animPlayer.PlayAnimation(left);
                    directionString = "LEFT";
                }
                if (RotationTowardFacing() >= turningArcNW && RotationTowardFacing() < turningArcNE)
                {
                    animPlayer.PlayAnimation(anim);
                    directionString = "UP";
                }
                #endregion
            }

            if (MenuSystem.KeyPressed(previousK, currentK, Keys.Space))
                isInvestigating = true;
        }

        #region Functions

        /*Check to see if the player is in a fight*/
        public bool CheckEncounter()
        {
            // Distance builds up between calls, not from a fixed start point. For example, calls
            // after moving 40 and then 30 pixels add 70 towards nextFightDistance.
            lastFightDistance += Vector2.Distance(lastFightPosition, drawPosition);
            lastFightPosition = drawPosition;
            if (nextFightDistance <= lastFightDistance)
            {
                // The counter restarts at zero, so leftover distance past the threshold does not
                // carry into the next fight.
                lastFightDistance = 0;
                nextFightDistance = Rand.Next(300, 1050);
                return true;
            }
            return false;
        }

        /*Is called after a fight or an Inn to reset fight distance*/
        public void ResetFightDistance()
        {
            lastFightDistance = 0;
            // Moving lastFightPosition here stops travel during the fight or the warp from being
            // counted on the next CheckEncounter.
            lastFightPosition = drawPosition;
        }

        /*Made for collision Detection*/
        public float RotationTowardFacing()
        {
            // While facing is still zero (nothing pressed yet), Atan2(0, 0) returns 0, which reads
            // as facing right.
            return (float)Math.Atan2(facing.Y, facing.X);
        }

        /*Keeps the player in bounds*/
        public void ClampPlayer(Vector2 mapSize)
        {
            // Clamps the top-left draw corner, so the sprite itself can extend past mapSize by its
            // own size.
            drawPosition.X = MathHelper.Clamp(drawPosition.X, 0, mapSize.X);
            drawPosition.Y = MathHelper.Clamp(drawPosition.Y, 0, mapSize.Y);
        }

        /*Move the player so it doesn't collide with something*/
        public void MoveBack()
        {
            drawPosition = previousPosition;
        }

        /*Moves the player to its previous X position*/
        public void MoveBackX()
        {
            drawPosition.X = previousPosition.X;
        }

        /*Moves the player to its previous Y position*/
        public void MoveBackY()
        {
            drawPosition.Y = previousPosition.Y;
        }

        /*Bounding box for collision in the X direction*/
        public BoundingBox GetBoundingBoxX()
        {
            //Uses the previous position for y, since it should not move in this direction.
            return new BoundingBox(new Vector3(drawPosition.X + collisionOverlap, previousPosition.Y + collisionOverlap, 0),
                                   new Vector3(drawPosition.X + animPlayer.Animation.Texture.Height - collisionOverlap, previousPosition.Y + animPlayer.Animation.Texture.Height - collisionOverlap, 0));
        }


        /*Bounding box for collision in the Y direction*/
        public BoundingBox GetBoundingBoxY()
        {
            // Mirror of GetBoundingBoxX: X stays at the previous position so only vertical
            // movement is tested.
            return new BoundingBox(new Vector3(previousPosition.X + collisionOverlap, drawPosition.Y + collisionOverlap, 0),
                                   new Vector3(previousPosition.X + animPlayer.Animation.Texture.Height - collisionOverlap, drawPosition.Y + animPlayer.Animation.Texture.Height - collisionOverlap, 0));
        }

        /*Boundingbox for checking collision with objects*/
        public BoundingBox GetPlayerBoundingBox()
        {
            return new BoundingBox(new Vector3(drawPosition.X + collisionOverlap, drawPosition.Y + collisionOverlap, 0),
                                   new Vector3(drawPosition.X + animPlayer.Animation.Texture.Height - collisionOverlap, drawPosition.Y + animPlayer.Animation.Texture.Height - collisionOverlap, 0));
        }

        /* Get a Smaller Bounding Box for fitting through doors*/
        public BoundingBox GetBoundingBoxSmallY()
        {
            // For a 32-pixel sprite, buffer is 32/2 - 5 = 11, leaving a 10-pixel-wide box centred
            // horizontally. Integer division drops the half on odd heights.
            float buffer = animPlayer.Animation.Texture.Height / 2 - 5;

            //Smaller bounding box to allow the player to walk through narrow spaces better
            return new BoundingBox(new Vector3(drawPosition.X + buffer, drawPosition.Y, 0),
                                   new Vector3(drawPosition.X + animPlayer.Animation.Texture.Height - buffer, drawPosition.Y + animPlayer.Animation.Texture.Height, 0));
        }

        /* Get a Smaller Bounding Box for fitting through doors*/
        public BoundingBox GetBoundingBoxSmallX()
        {
            // Narrows the box vertically to the middle band, the counterpart of
            // GetBoundingBoxSmallY.
            float buffer = animPlayer.Animation.Texture.Height / 2 - 5;

            //Smaller bounding box to allow the player to walk through narrow spaces better
            return new BoundingBox(new Vector3(drawPosition.X + collisionOverlap, drawPosition.Y + buffer, 0),
                                   new Vector3(drawPosition.X + animPlayer.Animation.Texture.Height - collisionOverlap, drawPosition.Y + animPlayer.Animation.Texture.Height - collisionOverlap - buffer, 0));
        }

        /* Get a Smaller Bounding Box for fitting through doors*/
        public BoundingBox GetBoundingBoxSmall()
        {
            float buffer = animPlayer.Animation.Texture.Height / 2 - 5;

            //Smaller bounding box to allow the player to walk through narrow spaces better
            return new BoundingBox(new Vector3(drawPosition.X + buffer, drawPosition.Y + buffer, 0),
                                   new Vector3(drawPosition.X + animPlayer.Animation.Texture.Height - collisionOverlap - buffer, drawPosition.Y + animPlayer.Animation.Texture.Height - collisionOverlap - buffer, 0));
        }

        /*Make it so the player slides off the edge of objects in collision detection*/
        public void Slide(BoundingBox target)
        {
            float distanceToRight = target.Min.X - drawPosition.X;
            float distanceToBottom = target.Min.Y - drawPosition.Y;

            // Compares the target's top-left offset on each axis and pushes the player out along
            // the axis with the larger offset. The player is placed flush against the nearer side,
            // using the sprite height as its size.
            if (distanceToRight > 0 && distanceToRight > distanceToBottom)
                drawPosition.X = target.Min.X - animPlayer.Animation.Texture.Height;
            else if (distanceToRight < 0 && distanceToRight < distanceToBottom)
                drawPosition.X = target.Max.X;
            else if (distanceToBottom > 0 && distanceToBottom > distanceToRight)
                drawPosition.Y = target.Min.Y - animPlayer.Animation.Texture.Height;
            else if (distanceToBottom < 0 && distanceToBottom < distanceToRight)
                drawPosition.Y = target.Max.Y;
        }

        public Vector2 InteractPosition()
        {
            // Reaches interactDistance pixels (30 by default) from the sprite centre in the facing
            // direction.
            return CenterCharacterPosition() + facing * interactDistance;
        }

        public void Move(Vector2 distance)
        {
            // Updating previousPosition first keeps MoveBack able to undo exactly this step.
            previousPosition = drawPosition;
            drawPosition += distance;
        }

        public BoundingBox InteractBox()
        {
            // Moves the full player box forward by the facing offset, so what it hits is the thing
            // directly in front of the player.
            Vector3 change = new Vector3(facing * interactDistance, 0);
            return new BoundingBox(new Vector3(drawPosition.X + collisionOverlap, drawPosition.Y + collisionOverlap, 0) + change,
                                   new Vector3(drawPosition.X + animPlayer.Animation.Texture.Height - collisionOverlap, drawPosition.Y + animPlayer.Animation.Texture.Height - collisionOverlap, 0) + change);
        }
        #endregion
    }
}
