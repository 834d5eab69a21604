/*
 * Reads the keyboard each Update to move the player, set the facing and start a timed sword swing
 * with a sound, then clamps the player to the screen. Draw picks the body and swing sprites for
 * the current facing and computes _attackPos. GetAttackCollisionBox reads that value, so the
 * attack box follows the facing as of the last Draw. A set hit flag tints the body for one drawn
 * frame and is cleared there. LoadContent must run before Update or Draw, because it creates all
 * eight sprites and the slash sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace CollectingThing
{
    public class Player : Mob
    {
        /// <summary>
        /// Each body sprite is one tile wide and two tiles tall.
        /// </summary>
        public Sprite _downSprite;
        public Sprite _upSprite;
        public Sprite _leftSprite;
        public Sprite _rightSprite;
        /// <summary>
        /// The up and down swings are 2×1 tiles and the left and right swings 1×2, matching the
        /// sizes in GetAttackCollisionBox.
        /// </summary>
        public Sprite _downAttack;
        public Sprite _upAttack;
        public Sprite _leftAttack;
        public Sprite _rightAttack;
        /// <summary>
        /// Draw sets both from the facing; GetAttackCollisionBox reads _attackPos.
        /// </summary>
        public Sprite _attackSprite;
        public Vector2 _attackPos;

        public int _numCoins;
        public bool hit;

        public float _speed = 3f;
        public int _health = 10;

        /// <summary>
        /// This holds the total game time in ms of the last swing. Because it starts at 0, the
        /// first swing is possible once 150 ms of game time have passed.
        /// </summary>
        public double slashTime;
        SoundEffect slash;

        public enum Facing {Up, Down, Left, Right};
        /// <summary>
        /// Defaults to Up, the first enum member, until an arrow key is pressed.
        /// </summary>
        public Facing _facing;
        public bool _attacking;

        protected KeyboardState _keyboardState;

        public Vector2 Origin
        {
            // With integer division, a 1×2-tile body gives (4, 8).
            get { return new Vector2(_sprite.Width * 8 / 2, _sprite.Height * 8 / 2); }
        }

        public Player(Vector2 startPos)
        {
            _position = startPos;
            _direction = 0;
        }

        #region Public Members

        public override void Update(GameTime gameTime)
        {
            _keyboardState = Keyboard.GetState();

            // Every key is checked in turn, so opposite keys cancel each other's movement and the
            // last matching check sets the facing: Right beats Left, Left beats Down, Down beats
            // Up.
            if (_keyboardState.IsKeyDown(Keys.Up))
            {
                Y -= _speed;
                _facing = Facing.Up;
            }
            if (_keyboardState.IsKeyDown(Keys.Down))
            {
                Y += _speed;
                _facing = Facing.Down;
            }
            if (_keyboardState.IsKeyDown(Keys.Left))
            {
                X -= _speed;
                _facing = Facing.Left;
            }
            if (_keyboardState.IsKeyDown(Keys.Right))
            {
                X += _speed;
                _facing = Facing.Right;
            }
            // A swing lasts a single Update: the frame after it starts, _attacking is already
            // true, so the else branch clears it. A held Space key then swings again as soon as
            // the 150 ms below have passed.
            if (_keyboardState.IsKeyDown(Keys.Space) && _attacking == false)
            {
                // Swings must be at least 150 ms apart, measured from the time of the last swing.
                if (gameTime.TotalGameTime.TotalMilliseconds - slashTime >= 150.0)
                {
                    // Play starts at once, inside the same Update that sets _attacking.
                    _attacking = true;
                    slash.Play();
                    slashTime = gameTime.TotalGameTime.TotalMilliseconds;
                }
            }
            else
                _attacking = false;

            //clamp to outside
            if (X + (8 * CollectingThing.RenderScale) >= CollectingThing.SCREEN_WIDTH)
                X = CollectingThing.SCREEN_WIDTH - (8 * CollectingThing.RenderScale);
            else if(X < 0)
                X = 0;
            // The Y limit uses 16 units, the body's height, while the X limit uses 8, its width.
            if (Y + (16 * CollectingThing.RenderScale) >= CollectingThing.SCREEN_HEIGHT)
                Y = CollectingThing.SCREEN_HEIGHT - (16 * CollectingThing.RenderScale);
            else if(Y < 0)
                Y = 0;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Offsets are in RenderScale units from the body's top-left (8 wide, 16 tall). Up
            // starts 4 left and 10 up, so the 16×8 blade is centred above with a 2-unit gap; down
            // starts 4 left and 18 down; left and right start 10 units to that side.
            if (_facing == Facing.Up)
            {
                _sprite = _upSprite;
                _attackSprite = _upAttack;
                _attackPos = _position;
                _attackPos.X = _attackPos.X - 4 * CollectingThing.RenderScale;
                _attackPos.Y = _attackPos.Y - (8 * CollectingThing.RenderScale + 2 * CollectingThing.RenderScale);
            }
            else if (_facing == Facing.Down)
            {
                _sprite = _downSprite;
                _attackSprite = _downAttack;
                _attackPos = _position;
                _attackPos.X = _attackPos.X - 4 * CollectingThing.RenderScale;
                _attackPos.Y = _attackPos.Y + (16 * CollectingThing.RenderScale + 2 * CollectingThing.RenderScale);
            }
            else if (_facing == Facing.Left)
            {
                _sprite = _leftSprite;
                _attackSprite = _leftAttack;
                _attackPos = _position;
                _attackPos.X = _attackPos.X - (8 * CollectingThing.RenderScale + 2 * CollectingThing.RenderScale);
            }
            else if (_facing == Facing.Right)
            {
                _sprite = _rightSprite;
                _attackSprite = _rightAttack;
                _attackPos = _position;
                _attackPos.X = _attackPos.X + (8 * CollectingThing.RenderScale + 2 * CollectingThing.RenderScale);
            }

            // A hit swaps black for the dark shade and clears the flag, so the flash shows in this
            // Draw only.
            if (hit)
            {
                _sprite.SetColor(Sprite.DefaultDark, Sprite.DefaultDark, Sprite.DefaultLight, Sprite.DefaultWhite);
                hit = false;
            }
            else
            {
                _sprite.SetColor(Sprite.DefaultBlack, Sprite.DefaultDark, Sprite.DefaultLight, Sprite.DefaultWhite);
            }
            _sprite.Colorize();

            // Unlike the mobs, the body is drawn from its top-left with no rotation or centre
            // pivot.
            spriteBatch.Draw(_sprite.Texture, _position, _sprite.GetBoundingBox(), _sprite.Tint, 0, Vector2.Zero, CollectingThing.RenderScale, SpriteEffects.None, 0);

            // _attacking is true for a single Update, so the swing shows for one frame.
            if (_attacking)
            {
                _attackSprite.SetColor(Sprite.DefaultBlack, Sprite.DefaultDark, Sprite.DefaultLight, Sprite.DefaultWhite);
                _attackSprite.Colorize();
                spriteBatch.Draw(_attackSprite.Texture, _attackPos, _attackSprite.GetBoundingBox(), _attackSprite.Tint, 0, Vector2.Zero, CollectingThing.RenderScale, SpriteEffects.None, 0);
            }
        }

        public override void LoadContent(ContentManager content)
        {
            // Body tiles sit in columns 0–3 of row 0, each two tiles tall; the swing tiles use
            // columns 4–7.
            _downSprite = new Sprite(content.Load<Texture2D>("sprites"), 0, 0, 1, 2);
            _rightSprite = new Sprite(content.Load<Texture2D>("sprites"), 1, 0, 1, 2);
            _leftSprite = new Sprite(content.Load<Texture2D>("sprites"), 2, 0, 1, 2);
            _upSprite = new Sprite(content.Load<Texture2D>("sprites"), 3, 0, 1, 2);

            _downAttack = new Sprite(content.Load<Texture2D>("sprites"), 6, 1, 2, 1);
            _rightAttack = new Sprite(content.Load<Texture2D>("sprites"), 5, 0, 1, 2);
            _leftAttack = new Sprite(content.Load<Texture2D>("sprites"), 4, 0, 1, 2);
            _upAttack = new Sprite(content.Load<Texture2D>("sprites"), 6, 0, 2, 1);

            _downSprite.Colorizer = content.Load<Effect>("Colorizer");
            _rightSprite.Colorizer = content.Load<Effect>("Colorizer");
            _leftSprite.Colorizer = content.Load<Effect>("Colorizer");
            _upSprite.Colorizer = content.Load<Effect>("Colorizer");

            _downAttack.Colorizer = content.Load<Effect>("Colorizer");
            _rightAttack.Colorizer = content.Load<Effect>("Colorizer");
            _leftAttack.Colorizer = content.Load<Effect>("Colorizer");
            _upAttack.Colorizer = content.Load<Effect>("Colorizer");

            _sprite = _downSprite;
            slash = content.Load<SoundEffect>("slash");
        }

        public override Rectangle GetCollisionBox()
        {
            return new Rectangle((int)X, (int)Y, (int)(8 * CollectingThing.RenderScale), (int)(16 * CollectingThing.RenderScale));
        }

        /// <summary>
        /// When not attacking this returns an empty rectangle at (0, 0). During a swing the box is
        /// 16×8 units up or down and 8×16 units left or right, placed at _attackPos.
        /// </summary>
        public Rectangle GetAttackCollisionBox()
        {
            if (_attacking == true)
            {
                if (_facing == Facing.Up || _facing == Facing.Down)
                    return new Rectangle((int)_attackPos.X, (int)_attackPos.Y, (int)(16 * CollectingThing.RenderScale), (int)(8 * CollectingThing.RenderScale));
                else
                    return new Rectangle((int)_attackPos.X, (int)_attackPos.Y, (int)(8 * CollectingThing.RenderScale), (int)(16 * CollectingThing.RenderScale));
            }
            else
                return new Rectangle(0, 0, 0, 0);
        }

        #endregion

    }
}
