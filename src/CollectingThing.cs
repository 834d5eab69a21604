/*
 * Runs a MonoGame loop in which a keyboard-driven player collects coins and strikes a chasing
 * enemy. LoadContent builds the player at the screen centre, then an enemy placed from the
 * player's position, then five coins. Each Update moves every mob, and then handles coin pickups,
 * enemy contact and attack hits in that order. It then writes the tallies into the window title. A
 * hit takes one coin from the enemy and adds a new coin to the list, and the enemy is replaced
 * once its count reaches zero.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CollectingThing
{
    /// <summary>
    /// The game: one player, one big enemy and the coins, drawn through the Colorizer palette at
    /// RenderScale.
    /// </summary>
    public class CollectingThing : Game
    {
        public const int SCREEN_WIDTH = 640;
        public const int SCREEN_HEIGHT = 480;
        /// <summary>
        /// Shared scale factor; the tests measure the player's clamped edge and the enemy's spawn
        /// distance in multiples of it.
        /// </summary>
        public static float RenderScale = 2f;

        /// <summary>
        /// Coin.Initialize and BigEnemy.Initialize load through this for the ones made during play.
        /// </summary>
        public static ContentManager GlobalContent;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public Player player;
        public BigEnemy bigEnemy;
        public List<Coin> coins;
        /// <summary>
        /// Whether the enemy touched the player in the previous Update, so health drops only on the
        /// first frame of a contact.
        /// </summary>
        bool enemyContact;

        public CollectingThing()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = SCREEN_HEIGHT;
            Content.RootDirectory = "Content";
            // Set in the constructor, so it is ready before LoadContent and before any coin or
            // enemy is made during play.
            GlobalContent = Content;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Integer halves of 640 and 480 put the player at (320, 240).
            player = new Player(new Vector2(SCREEN_WIDTH / 2, SCREEN_HEIGHT / 2));
            player.LoadContent(Content);

            bigEnemy = new BigEnemy();
            bigEnemy.LoadContent(Content);
            // Spawned after the player exists, because its placement takes the player's position.
            bigEnemy.Spawn(player.Position);

            coins = new List<Coin>();
            for (int i = 0; i < 5; i++)
            {
                Coin coin = new Coin();
                coin.LoadContent(Content);
                coin.Spawn();
                coins.Add(coin);
            }
        }

        protected override void Update(GameTime gameTime)
        {
            player.Update(gameTime);
            bigEnemy.Update(gameTime, player.Position);
            foreach (Coin coin in coins)
                coin.Update(gameTime, player.Position);

            Rectangle playerBox = player.GetCollisionBox();
            // RemoveAll returns how many coins it removed, so two coins touched in one frame add 2
            // to the count.
            player._numCoins += coins.RemoveAll(coin => coin.GetCollisionBox().Intersects(playerBox));

            // The flash lasts one Draw, so it is set on every frame of a contact; health goes
            // once a contact, when it begins.
            bool contact = bigEnemy.GetCollisionBox().Intersects(playerBox);
            if (contact)
            {
                player.hit = true;
                if (!enemyContact)
                    player._health--;
            }
            // Recorded for the next frame; once contact ends, the next touch costs health again.
            enemyContact = contact;

            // Checked on every Update, so each frame in which the boxes overlap takes one coin
            // from the enemy and releases one.
            if (player.GetAttackCollisionBox().Intersects(bigEnemy.GetCollisionBox()))
            {
                bigEnemy.hit = true;
                bigEnemy._numCoins--;
                Coin coin = new Coin();
                coin.Initialize();
                coin.Spawn();
                coins.Add(coin);

                // With _numCoins at 1, this hit makes it 0 and a fresh enemy is spawned from the
                // player's current position.
                if (bigEnemy._numCoins == 0)
                {
                    bigEnemy = new BigEnemy();
                    bigEnemy.Initialize();
                    bigEnemy.Spawn(player.Position);
                }
            }

            // Gives, for example, "Coins: 1  Health: 10", with two spaces between the parts.
            Window.Title = "Coins: " + player._numCoins + "  Health: " + player._health;
            if (player._health <= 0)
                Exit();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears to Sprite.DefaultWhite.
            GraphicsDevice.Clear(Sprite.DefaultWhite);

            // Sprite.Colorize applies its pass to the device, which only holds in Immediate mode.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            // Drawing order sets layering: coins first, then the enemy, with the player on top.
            foreach (Coin coin in coins)
                coin.Draw(spriteBatch);
            bigEnemy.Draw(spriteBatch);
            player.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
