/*
 * A GridObject placed on a map, with a walkability flag, draw depth, an optional target point and
 * map name, and a radius for touch checks. TopDown2DCollisionMap stamps the collision maps of
 * objects in its layer lists into its grid.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    class InteractiveObject : GridObject
    {
        public bool isWalkable;
        public float depth = 0.1f;
        public Vector2 target;
        public string targetMap;
        public int radius = 15;

        public InteractiveObject(Animation _anim, Vector2 _drawPosition)
            : base(_anim, _drawPosition)
        { }

        public InteractiveObject(Animation _anim, Vector2 _drawPosition, int _gridSize, short useTile)
            : base(_anim, _drawPosition, _gridSize, useTile)
        { }

        public InteractiveObject(Animation _anim, Vector2 _drawPosition, int _gridSize, Vector2 target, string targetMap, short useTile)
            : base(_anim, _drawPosition, _gridSize, useTile)
        {
            this.target = target;
            this.targetMap = targetMap;
        }

        public bool CollideSphere(BoundingSphere target)
        {
            // The sphere sits at z 0 around drawPosition with radius 15 by default, so only x/y
            // distance matters when the target also lies at z 0.
            BoundingSphere mySphere = new BoundingSphere(new Vector3(drawPosition, 0), radius);

            if (mySphere.Intersects(target))
            {
                return true;
            }

            return false;
        }
    }
}
