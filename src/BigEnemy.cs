/*
 * Moves a large mob toward a target each Update at a random per-instance speed, keeps it on
 * screen, and draws a 2×2-tile sheet region through the palette shader, rotated about its centre.
 * Spawn places it at random away from a given point. A set hit flag changes the palette for one
 * drawn frame and is cleared in Draw. LoadContent or Initialize must run before Draw, since either
 * one creates the sprite and attaches the shader.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CollectingThing
{
    public class BigEnemy : Mob
    {
        public static Random rand = new Random(DateTime.Now.Millisecond);

        public float _speed = 1.5f;
        public int _numCoins = 20;
        public bool hit;

        ContentManager content;

        public Vector2 Origin
        {
            // This is the centre of the source region in texture pixels (tiles are 8 pixels): a
            // 2×2-tile sprite gives (16/2, 15/2) = (8, 7.5).
            get { return new Vector2((_sprite.Width * 8) / 2f, ((_sprite.Height * 8) - 1) / 2f); }
        }

        public BigEnemy() 
        {
            // NextDouble lies in [0, 1), so the speed lands in [0.5, 1.0) per Update and replaces
            // the 1.5 initializer.
            _speed = Math.Abs((float)rand.NextDouble() * 0.5f + 0.5f);
        }
        
        /// <summary>
        /// Redraws X in 0–489 and Y in 0–359 until the point lies at least 64 × RenderScale from
        /// pos.
        /// </summary>
        public void Spawn(Vector2 pos)
        {
            Vector2 offset;

            do
            {
                _position.X = rand.Next(0, 490);
                _position.Y = rand.Next(0, 360);
                offset = Position - pos;
            }
            while (offset.Length() < 64 * CollectingThing.RenderScale);
        }
        
        public override void Update(GameTime gameTime, Vector2 target)
        {
            Vector2 heading = target - this.Position;
            // A target exactly on Position gives a zero heading, which Normalize would turn into
            // NaN; the enemy then stays where it is.
            if (heading != Vector2.Zero)
                heading.Normalize();
            this.Position += heading * _speed;

            // The 16-unit limit matches the collision box, so X stays in [0, SCREEN_WIDTH − 16 ×
            // RenderScale], and likewise for Y.
            if (X + (16 * CollectingThing.RenderScale) >= CollectingThing.SCREEN_WIDTH)
                X = CollectingThing.SCREEN_WIDTH - (16 * CollectingThing.RenderScale);
            else if (X < 0)
                X = 0;
            if (Y + (16 * CollectingThing.RenderScale) >= CollectingThing.SCREEN_HEIGHT)
                Y = CollectingThing.SCREEN_HEIGHT - (16 * CollectingThing.RenderScale);
            else if (Y < 0)
                Y = 0;
        }
        
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (hit)
            {
                _sprite.SetColor(Sprite.DefaultBlack, Sprite.DefaultDark, Sprite.DefaultWhite, Sprite.DefaultWhite);
                hit = false;
            }
            else
                _sprite.SetColor(Sprite.DefaultBlack, Sprite.DefaultDark, Sprite.DefaultLight, Sprite.DefaultWhite);
            _sprite.Colorize();

            // Drawing at _position plus the scaled Origin, with Origin as the pivot, puts the
            // unrotated top-left at _position while _direction (in degrees) spins the sprite about
            // its centre.
            spriteBatch.Draw(_sprite.Texture, _position + Origin * CollectingThing.RenderScale, _sprite.GetBoundingBox(), _sprite.Tint, MathHelper.ToRadians(_direction), Origin, CollectingThing.RenderScale, SpriteEffects.None, 0);
        }
        
        public override void LoadContent(ContentManager content)
        {
            // Tile (0, 2), 2×2 tiles, gives source rectangle (0, 16, 16, 16).
            _sprite = new Sprite(content.Load<Texture2D>("sprites"), 0, 2, 2, 2);
            _sprite.Colorizer = content.Load<Effect>("Colorizer");
            this.content = content;
        }

        public void Initialize()
        {
            _sprite = new Sprite(CollectingThing.GlobalContent.Load<Texture2D>("sprites"), 0, 2, 2, 2);
            _sprite.Colorizer = CollectingThing.GlobalContent.Load<Effect>("Colorizer");
        }

        public override Rectangle GetCollisionBox()
        {
            return new Rectangle((int)X, (int)Y, (int)(16 * CollectingThing.RenderScale), (int)(16 * CollectingThing.RenderScale));
        }
	}
}
