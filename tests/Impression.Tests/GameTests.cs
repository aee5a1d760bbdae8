using Xunit;

namespace Impression.Tests
{
    public class GameTests
    {
        class FramesGame : Game
        {
            public readonly GraphicsDeviceManager Graphics;
            public int Updates, Draws, Presents;

            public FramesGame()
            {
                Graphics = new GraphicsDeviceManager(this);
                Graphics.Resequence(null, DrawActionSequence.Before, () => Presents++, DrawActionSequence.After);
            }

            protected override void Update(GameTime gameTime)
            {
                if (++Updates == 3)
                    Exit();
            }

            protected override void Draw(GameTime gameTime)
            {
                Draws++;
            }
        }

        [Fact]
        public void RunReturnsAfterExit()
        {
            int shutdowns = 0;
            System.Action onShutdown = () => shutdowns++;
            FrameworkDispatcher.OnShutdown += onShutdown;
            var game = new FramesGame();
            game.Run();
            FrameworkDispatcher.OnShutdown -= onShutdown;

            Assert.Equal(3, game.Updates);
            Assert.Equal(3, game.Draws);
            Assert.Equal(3, game.Presents);
            Assert.Equal(1, shutdowns);
        }
    }
}
