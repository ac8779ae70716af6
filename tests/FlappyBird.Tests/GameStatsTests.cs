/*
 * Calls the stats methods on Global_asax directly through its Application state, with no running
 * site. Both counters start at zero, and three scores show that each game is counted and the high
 * score only moves up.
 */
using flpybird;
using Xunit;

namespace FlappyBird.Tests
{
    public class GameStatsTests
    {
        [Fact]
        public void UpdateGameStatsCountsGamesAndKeepsOnlyAStrictlyHigherScore()
        {
            var app = new Global_asax();
            app.Application["FlappyBird_TotalGamesPlayed"] = 0;
            app.Application["FlappyBird_HighestScore"] = 0;

            app.UpdateGameStats(30);
            app.UpdateGameStats(12);
            Assert.Equal(2, Global_asax.FlappyBirdStats.GetTotalGamesPlayed(app));
            Assert.Equal(30, Global_asax.FlappyBirdStats.GetHighestScore(app));

            // 31 beats the stored 30, so it replaces it, while the earlier 12 left 30 in place.
            app.UpdateGameStats(31);
            Assert.Equal(31, Global_asax.FlappyBirdStats.GetHighestScore(app));
        }
    }
}
