using GALRENEX;
using JaldaFen;
using Xunit;

namespace GALRENEX.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLogoThenTitle()
        {
            using (GameRun run = new GameRun())
            {
                Assert.True(run.Until(() => GAMEGLOBAL.CurMode == CUR_MODE.TITLE, 60));
                run.Frames(600);
                Assert.Equal(CUR_MODE.TITLE, GAMEGLOBAL.CurMode);
            }
        }
    }
}
