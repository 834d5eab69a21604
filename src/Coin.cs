/*
 * Places a coin at a random point, moves it toward a target each Update at a random per-instance
 * speed, and draws one 8×8 tile through the palette shader. Unlike BigEnemy, it is not clamped to
 * the screen, and it has no hit palette. LoadContent or Initialize must run before Draw.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CollectingThing
{
    public class Coin : Mob
    {
        public static Random rand = new Random(DateTime.Now.Millisecond);

        public float _speed = 1.5f;
        public ContentManager content;

        public Vector2 Origin
        {
            // For a 1×1-tile sprite this gives (8/2, 7/2) = (4, 3.5).
            get { return new Vector2((_sprite.Width * 8) / 2f, ((_sprite.Height * 8) - 1) / 2f); }
        }

        public Coin() 
        {
            // Speed falls in [0.5, 1.0) because NextDouble lies in [0, 1); the 1.5 initializer is
            // always replaced.
            _speed = Math.Abs((float)rand.NextDouble() * 0.5f + 0.5f);
        }
        
        public void Spawn()
        {
            // Random.Next excludes its upper bound, so X is 0–499 and Y is 0–359, with no distance
            // check.
            _position.X = rand.Next(0, 500);
            _position.Y = rand.Next(0, 360);
        }
        
        public override void Update(GameTime gameTime, Vector2 target)
        {
            Vector2 heading = target - this.Position;
            // A target equal to Position gives a zero heading, which Normalize would turn into
            // NaN; the coin then stays where it is.
            if (heading != Vector2.Zero)
                heading.Normalize();
            this.Position += heading * _speed;
        }
        
        public override void Draw(SpriteBatch spriteBatch)
        {
            _sprite.SetColor(Sprite.DefaultBlack, Sprite.DefaultDark, Sprite.DefaultLight, Sprite.DefaultWhite);
            _sprite.Colorize();

            spriteBatch.Draw(_sprite.Texture, _position + Origin * CollectingThing.RenderScale, _sprite.GetBoundingBox(), _sprite.Tint, MathHelper.ToRadians(_direction), Origin, CollectingThing.RenderScale, SpriteEffects.None, 0);
        }
        public override void LoadContent(ContentManager content)
        {
            // Tile (3, 2), 1×1, gives source rectangle (24, 16, 8, 8).
            _sprite = new Sprite(content.Load<Texture2D>("sprites"), 3, 2, 1, 1);
            _sprite.Colorizer = content.Load<Effect>("Colorizer");
            this.content = content;
        }

        public void Initialize()
        {
            _sprite = new Sprite(CollectingThing.GlobalContent.Load<Texture2D>("sprites"), 3, 2, 1, 1);
            _sprite.Colorizer = CollectingThing.GlobalContent.Load<Effect>("Colorizer");
        }

        public override Rectangle GetCollisionBox()
        {
            // The box is 4 × 5 units, smaller than the 8 × 8 tile drawn.
            return new Rectangle((int)X, (int)Y, (int)(4 * CollectingThing.RenderScale), (int)(5 * CollectingThing.RenderScale));
        }
	}
}
