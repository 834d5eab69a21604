/*
 * Checks the game end to end, using a new game for each test case and a first frame that loads it.
 * Tests then place mobs directly or hold keys and step frames. They assert positions, counts,
 * health and the window title. The key list is private, static and shared by the whole process, so
 * it is reached by reflection and cleared before each test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CollectingThing.Tests
{
    /// <summary>
    /// Runs the real game a frame at a time (under Xvfb, with OpenAL Soft's null output), holding
    /// keys down in the list that MonoGame's Keyboard.GetState reads. With a variable time step
    /// each RunOneFrame is one Update and one Draw, and game time is real time. The games are not
    /// disposed: MonoGame's Dispose shuts OpenAL down for the whole process and never restarts it.
    /// </summary>
    public class GameTests
    {
        readonly CollectingThing game = new CollectingThing();
        /// <summary>
        /// Reads Keyboard's private static _keys list by reflection; adding a key here makes it
        /// count as held down.
        /// </summary>
        readonly List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        public GameTests()
        {
            keys.Clear();
            // A fixed seed keeps the five coins of the start away from the player.
            Coin.rand = new Random(1);
            game.IsFixedTimeStep = false;
            // The first frame initializes the game and runs LoadContent, so the player, enemy and
            // coins exist when a test begins.
            game.RunOneFrame();
        }

        void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                game.RunOneFrame();
        }

        void FramesUntil(Func<bool> done)
        {
            // The 10000-frame cap ends the loop even if the condition is never met; the test's
            // assertion then fails.
            for (int i = 0; i < 10000 && !done(); i++)
                game.RunOneFrame();
        }

        [Fact]
        public void StartLoadsThePlayerTheEnemyAwayFromItAndFiveCoins()
        {
            Assert.Equal(new Vector2(320, 240), game.player.Position);
            // Adding _speed allows for one step the enemy may take toward the player during the
            // first frame.
            Assert.True(Vector2.Distance(game.bigEnemy.Position, game.player.Position) + game.bigEnemy._speed >= 64 * CollectingThing.RenderScale);
            Assert.Equal(5, game.coins.Count);
        }

        [Fact]
        public void ArrowKeysMoveAndTurnThePlayerAndItStaysOnTheScreen()
        {
            keys.Add(Keys.Left);
            Frames(10);
            // Movement is a fixed 3 pixels per frame, whatever the elapsed time, so ten frames
            // give exactly 290.
            Assert.Equal(320 - 10 * 3, game.player.X);
            Assert.Equal(Player.Facing.Left, game.player._facing);

            keys.Clear();
            keys.Add(Keys.Down);
            game.player.Position = new Vector2(100, 440);
            Frames(10);
            // Starting at Y 440 and holding Down, Y stops at 480 − 16 × 2 = 448.
            Assert.Equal(480 - 16 * CollectingThing.RenderScale, game.player.Y);
            Assert.Equal(Player.Facing.Down, game.player._facing);
        }

        [Fact]
        public void SpaceSwingsOnTheFacingSideAtMostEvery150Ms()
        {
            // One frame with Up held turns the player upward before the attack.
            keys.Add(Keys.Up);
            Frames(1);
            keys.Clear();
            keys.Add(Keys.Space);
            FramesUntil(() => game.player._attacking);
            Rectangle attack = game.player.GetAttackCollisionBox();
            // Facing up, the attack box must have width and lie entirely above the player's Y.
            Assert.True(attack.Width > 0 && attack.Bottom <= game.player.Y);

            double first = game.player.slashTime;
            FramesUntil(() => game.player.slashTime != first);
            // Game time is real time, so the next swing is at least 150 ms after the first.
            Assert.True(game.player.slashTime - first >= 150.0);
        }

        [Fact]
        public void ACoinThatTouchesThePlayerIsCollectedAndCounted()
        {
            // The enemy and the other coins are moved far away, so only coins[0] can touch the
            // player.
            game.bigEnemy.Position = Vector2.Zero;
            foreach (Coin coin in game.coins)
                coin.Position = new Vector2(600, 0);
            game.coins[0].Position = game.player.Position + new Vector2(4, 4);
            Frames(1);
            Assert.Equal(4, game.coins.Count);
            Assert.Equal(1, game.player._numCoins);
            Assert.Equal("Coins: 1  Health: 10", game.Window.Title);

            // After the first pickup is removed, coins[0] is the next coin in the list.
            game.coins[0].Position = game.player.Position;
            Frames(1);
            Assert.Equal(2, game.player._numCoins);
        }

        [Fact]
        public void TheEnemysTouchCostsOneHealthAContactAndTheLastEndsTheGame()
        {
            bool exited = false;
            game.Exiting += (sender, args) => exited = true;
            game.bigEnemy.Position = game.player.Position + new Vector2(4, 4);
            // Five frames of unbroken contact cost a single health point: 10 becomes 9.
            Frames(5);
            Assert.Equal(9, game.player._health);

            game.bigEnemy.Position = Vector2.Zero;
            // One frame apart ends the contact, so the next touch counts again.
            Frames(1);
            // The next touch takes health from 1 to 0, and Exit then raises Exiting.
            game.player._health = 1;
            game.bigEnemy.Position = game.player.Position + new Vector2(4, 4);
            Frames(1);
            Assert.Equal(0, game.player._health);
            Assert.True(exited);
        }

        [Fact]
        public void ASlashThatHitsTheEnemyReleasesACoinAndItsLastCoinReplacesIt()
        {
            BigEnemy enemy = game.bigEnemy;
            enemy.Position = game.player.Position + new Vector2(-8, -40);
            // A slashTime of −150 lets a swing happen at once, near the start of game time.
            game.player.slashTime = -150;
            keys.Add(Keys.Space);
            // With the list emptied, only released coins are counted, and the player may collect
            // one at once, hence the sum.
            game.coins.Clear();
            Frames(1);
            Assert.Equal(19, enemy._numCoins);
            Assert.Equal(1, game.coins.Count + game.player._numCoins);

            // With one coin left, the next hit empties the enemy, so a new enemy object must take
            // its place.
            enemy._numCoins = 1;
            game.player.slashTime = -150;
            Frames(2);
            Assert.NotSame(enemy, game.bigEnemy);
            Assert.Equal(2, game.coins.Count + game.player._numCoins);
            Assert.True(Vector2.Distance(game.bigEnemy.Position, game.player.Position) >= 64 * CollectingThing.RenderScale);
        }

        [Fact]
        public void TheEnemyChasingAPlayerInTheCornerKeepsARealPosition()
        {
            game.player.Position = Vector2.Zero;
            game.bigEnemy.Position = Vector2.Zero;
            Frames(2);
            // The enemy and its target coincide, so their difference has zero length; the position
            // must still come out exactly zero.
            Assert.Equal(Vector2.Zero, game.bigEnemy.Position);
        }
    }
}
