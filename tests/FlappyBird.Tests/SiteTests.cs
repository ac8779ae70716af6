/*
 * End-to-end tests against one site that the Site fixture starts and shares across the class.
 * xUnit builds a new instance for each test, so each test gets a fresh Browser and cookies. They
 * cover the error redirect and its layout, the sample board on first visit, the game script,
 * saving and clearing scores, rejected saves, and the twenty-row limit. Board joins each row as
 * rank|name|score to compare with Samples.
 */
using System;
using System.Linq;
using Xunit;

namespace FlappyBird.Tests
{
    public class SiteTests : IClassFixture<Site>
    {
        /// <summary>
        /// The board with no saved scores, each entry joined as rank|name|score.
        /// </summary>
        static readonly string[] Samples =
        {
            "🥇 1.|Pro Gamer 🎮|25", "🥈 2.|Flappy Master|20", "🥉 3.|Bird Whisperer|18", "🏆 4.|Sky Walker ⭐|15",
            "🏆 5.|Wing Commander|12", "🏆 6.|Rookie Pilot|8", "🏆 7.|Flying Novice|5", "🏆 8.|First Timer|3"
        };

        readonly Browser browser;

        public SiteTests(Site site)
        {
            browser = new Browser(site.Url);
        }

        string[] Board() => browser.Rows().Select(r => string.Join("|", r)).ToArray();

        [Fact]
        public void UnhandledErrorsEndOnTheErrorPageInTheLightLayout()
        {
            browser.Get("nope.aspx");
            Assert.EndsWith("/Error.aspx", browser.Location.AbsolutePath);
            Assert.Contains("Bir hata oluştu", browser.Html);
            Assert.Contains(DateTime.Now.Year + " © Copyright", browser.Html);
            Assert.DoesNotContain("ASPxNavBar1", browser.Html);

            browser.Get("");
            // Markup in a posted value trips ASP.NET request validation, and the test expects this
            // postback to end on Error.aspx too.
            browser.Post("<b>Ali</b>", "5", "btnSaveScore");
            Assert.EndsWith("/Error.aspx", browser.Location.AbsolutePath);
        }

        [Fact]
        public void FirstVisitShowsTheSampleScoresInTheMainLayout()
        {
            browser.Get("");
            Assert.Equal(Samples, Board());
            foreach (var item in new[] { "Oyun", "Skor Tablosu", "Ana Sayfa", "Flappy Bird", "Skorlar" })
                Assert.Contains(">" + item + "</a>", browser.Html);
        }

        [Fact]
        public void GamePageLoadsTheGameScript()
        {
            Assert.Contains("<script src=\"Scripts/game.js\">", browser.Get(""));
            Assert.Contains("updateScore(score)", browser.Get("Scripts/game.js"));
        }

        [Fact]
        public void SavedScoreTakesItsRankAndTheClearRestoresTheSamples()
        {
            browser.Get("");
            browser.Post("Ayşe", "19", "btnSaveScore");
            Assert.Contains("alert('🎉 Skorunuz başarıyla kaydedildi! Tebrikler!');", browser.Html);
            Assert.Contains("function resetScore()", browser.Html);
            // 19 falls between the samples 20 and 18, so it takes third place and the board grows
            // from 8 rows to 9.
            Assert.Equal("🥉 3.|Ayşe|19", Board()[2]);
            Assert.Equal(9, Board().Length);

            // Clearing posts an empty name and score 0, and the samples come back.
            browser.Post("", "0", "btnClearScores");
            Assert.Contains("alert('🧹 Tüm skorlar başarıyla temizlendi!');", browser.Html);
            Assert.Equal(Samples, Board());
        }

        [Fact]
        public void InvalidSavesAnswerWithTheirMessageAndLeaveTheBoard()
        {
            browser.Get("");
            // A whitespace-only name, and then a zero score, are each answered with an alert, and
            // the board is unchanged.
            browser.Post(" ", "10", "btnSaveScore");
            Assert.Contains("alert('Lütfen adınızı girin!');", browser.Html);
            Assert.Equal(Samples, Board());

            browser.Post("Ali", "0", "btnSaveScore");
            Assert.Contains("alert('Geçerli bir skor elde etmek için önce oyun oynayın!');", browser.Html);
            Assert.Equal(Samples, Board());
        }

        [Fact]
        public void MoreThanTwentyScoresShowTheTopTwenty()
        {
            browser.Get("");
            // The 8 samples plus 13 saves make 21 scores, so the board stops at 20 rows and
            // reports the total.
            for (int i = 1; i <= 13; i++) browser.Post("Oyuncu " + i, i.ToString(), "btnSaveScore");
            Assert.Equal(20, Board().Length);
            Assert.Contains("Toplam 21 skor kaydedildi. En iyi 20 tanesi gösteriliyor.", browser.Html);
        }
    }
}
