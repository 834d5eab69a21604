using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CollectingThing
{
    /// <summary>
    /// Anything that moves on the screen: a sprite at a position. Player moves by the keyboard,
    /// Coin and BigEnemy toward a target.
    /// </summary>
    public abstract class Mob
    {
        protected Sprite _sprite;
        protected Vector2 _position;
        protected float _direction;

        public Vector2 Position { get { return _position; } set { _position = value; } }
        public float X { get { return _position.X; } set { _position.X = value; } }
        public float Y { get { return _position.Y; } set { _position.Y = value; } }

        public virtual void Update(GameTime gameTime) { }
        public virtual void Update(GameTime gameTime, Vector2 target) { }

        public abstract void Draw(SpriteBatch spriteBatch);
        public abstract void LoadContent(ContentManager content);
        public abstract Rectangle GetCollisionBox();
    }
}
