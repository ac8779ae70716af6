/*
 * Keeps application-wide game counters in Application state and per-user counters in Session
 * state, and sends unhandled and DevExpress callback errors to an error page. Application_Start
 * creates every Application key before any request. Session_Start and Session_End adjust the
 * active-player count under Application.Lock. UpdateGameStats, called by the score page after each
 * successful save, raises the game count and the high scores. FlappyBirdStats reads the same keys
 * and falls back to 0, or to near-zero uptime, when a key is missing.
 */
using System;
using System.Web;
using System.Web.SessionState;
using DevExpress.Security.Resources;
using DevExpress.Web;

namespace flpybird
{
    public class Global_asax : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // The same handler also serves DevExpress callback errors, which is why it checks for
            // a callback before choosing how to redirect.
            ASPxWebControl.CallbackError += Application_Error;

            // Sadece Content, Scripts ve Images klasörlerine erişim izni
            AccessSettings.DataResources.SetRules(
                DirectoryAccessRule.Allow(Server.MapPath("~/Content")),
                DirectoryAccessRule.Allow(Server.MapPath("~/Scripts")),
                DirectoryAccessRule.Allow(Server.MapPath("~/Images")),
                UrlAccessRule.Allow());
            
            // Flappy Bird uygulaması başlatılıyor
            Application["FlappyBird_StartTime"] = DateTime.Now;
            // These are boxed ints and every reader casts with (int), so any writer must store int
            // values or the casts throw.
            Application["FlappyBird_TotalGamesPlayed"] = 0;
            Application["FlappyBird_HighestScore"] = 0;
            Application["FlappyBird_ActivePlayers"] = 0;
            
            // DevExpress Global Theme Override (fallback olarak)
            ASPxWebControl.GlobalTheme = "Office2010Blue";
        }

        protected void Application_End(object sender, EventArgs e)
        {
            // Log application shutdown
            try
            {
                // Throws if the key was never set; the catch below absorbs it.
                DateTime startTime = (DateTime)Application["FlappyBird_StartTime"];
                DateTime endTime = DateTime.Now;
                TimeSpan uptime = endTime - startTime;
                
                int totalGamesPlayed = (int)Application["FlappyBird_TotalGamesPlayed"];
                int highestScore = (int)Application["FlappyBird_HighestScore"];
                
                System.Diagnostics.Debug.WriteLine($"Flappy Bird Session Ended: Uptime {uptime.TotalHours:F1} hours, {totalGamesPlayed} games played");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error logging session end: {ex.Message}");
            }
        }

        protected void Application_Error(object sender, EventArgs e)
        {
            // Flappy Bird - oyun hataları için global error handling
            Exception lastError = Server.GetLastError();
            
            if (lastError != null)
            {
                // Log the error for debugging
                string errorDetails = $"Flappy Bird Error: {lastError.Message}";
                string stackTrace = lastError.StackTrace;
                string requestUrl = Request?.Url?.ToString();
                
                System.Diagnostics.Debug.WriteLine(errorDetails);
                System.Diagnostics.Debug.WriteLine($"URL: {requestUrl}");
                System.Diagnostics.Debug.WriteLine($"Stack: {stackTrace}");
                
                // İç hata kontrolü
                if (lastError is System.Web.HttpUnhandledException)
                {
                    // HttpUnhandledException wraps the page's original exception, so its inner
                    // message names the real failure.
                    System.Diagnostics.Debug.WriteLine($"Inner Exception: {lastError.InnerException?.Message}");
                }
                
                // Clearing the error stops ASP.NET from rendering its default error page, so the
                // redirect below decides what the user sees; Response.Redirect with false does not
                // end the request with a thread abort.
                Server.ClearError();
                
                // Flappy Bird error sayfasına yönlendir; callback isteğinde sayfa yönlendirmesi
                // istemciye ulaşmaz, yönlendirme callback sonucuyla gönderilir
                if (Context.Handler is System.Web.UI.Page page && page.IsCallback)
                    ASPxWebControl.RedirectOnCallback("~/Error.aspx");
                else
                    Response.Redirect("~/Error.aspx", false);
            }
        }

        /// <summary>
        /// Runs once per new session; the keys set here are what UpdateGameStats and Session_End
        /// check for null.
        /// </summary>
        protected void Session_Start(object sender, EventArgs e)
        {
            // Flappy Bird oyuncu sessionı başlatıldı
            try
            {
                // Application level'da aktif oyuncu sayısını artır
                Application.Lock();
                // The lock makes the read and write one step across concurrent requests, so two
                // sessions starting together cannot both write the same count.
                int activePlayers = (int)Application["FlappyBird_ActivePlayers"];
                Application["FlappyBird_ActivePlayers"] = activePlayers + 1;
                Application.UnLock();
                
                // Session level'da oyuncu istatistikleri
                Session["PlayerStartTime"] = DateTime.Now;
                // Seeding these keys lets UpdateGameStats count this session's games and high
                // score; without them its null checks skip those updates.
                Session["SessionGamesPlayed"] = 0;
                Session["SessionHighScore"] = 0;
                Session["PlayerName"] = "";
                
                // Session timeout ayarla
                Session.Timeout = 60; // 60 dakika
                
                System.Diagnostics.Debug.WriteLine($"Flappy Bird Session Started - Active Players: {activePlayers + 1}");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Session start error: {ex.Message}");
            }
        }

        /// <summary>
        /// Raised only for in-process session state, when a session times out or is abandoned; with
        /// other session modes the active count never goes down.
        /// </summary>
        protected void Session_End(object sender, EventArgs e)
        {
            // Flappy Bird oyuncu sessionı sonlandır
            try
            {
                // Application level'da aktif oyuncu sayısını azalt
                Application.Lock();
                int activePlayers = (int)Application["FlappyBird_ActivePlayers"];
                // Guarding on greater than zero keeps the stored count from going below zero.
                if (activePlayers > 0)
                {
                    Application["FlappyBird_ActivePlayers"] = activePlayers - 1;
                }
                Application.UnLock();
                
                // Session istatistiklerini log'la
                if (Session["PlayerStartTime"] != null)
                {
                    DateTime startTime = (DateTime)Session["PlayerStartTime"];
                    TimeSpan sessionDuration = DateTime.Now - startTime;
                    
                    if (Session["SessionGamesPlayed"] != null)
                    {
                        int gamesPlayed = (int)Session["SessionGamesPlayed"];
                        System.Diagnostics.Debug.WriteLine($"Player session ended: {sessionDuration.TotalMinutes:F1} minutes, {gamesPlayed} games");
                    }
                }
                
                System.Diagnostics.Debug.WriteLine($"Flappy Bird Session Ended - Active Players: {activePlayers - 1}");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Session end error: {ex.Message}");
            }
        }
        
        /// <summary>
        /// Flappy Bird oyun skoru bildirimi
        /// </summary>
        /// <param name="score">Bitirilen skor</param>
        public void UpdateGameStats(int score)
        {
            try
            {
                // The game count and application high score share one lock so no other save can
                // run between a read and its write. With 25 stored, a score of 30 stores 30, while
                // a score of 25 leaves it unchanged.
                Application.Lock();
                
                // Toplam oyun sayısını artır
                int totalGames = (int)Application["FlappyBird_TotalGamesPlayed"];
                Application["FlappyBird_TotalGamesPlayed"] = totalGames + 1;
                
                // En yüksek skoru kontrol et ve güncelle
                int highestScore = (int)Application["FlappyBird_HighestScore"];
                if (score > highestScore)
                {
                    Application["FlappyBird_HighestScore"] = score;
                    System.Diagnostics.Debug.WriteLine($"New highest score: {score}");
                }
                
                Application.UnLock();
                
                // Session istatistiklerini güncelle
                if (Session["SessionGamesPlayed"] != null)
                {
                    // Session values belong to one user, so they are updated after unlocking;
                    // sessions whose keys were not created keep them unchanged.
                    int sessionGames = (int)Session["SessionGamesPlayed"];
                    Session["SessionGamesPlayed"] = sessionGames + 1;
                }
                
                // Session en yüksek skoru
                if (Session["SessionHighScore"] != null)
                {
                    int sessionHigh = (int)Session["SessionHighScore"];
                    if (score > sessionHigh)
                    {
                        Session["SessionHighScore"] = score;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error updating game stats: {ex.Message}");
            }
        }
        
        /// <summary>
        /// Flappy Bird oyun istatistikleri global erişim
        /// </summary>
        public static class FlappyBirdStats
        {
            /// <summary>
            /// Each getter takes the app instance to reach Application state; a missing key reads
            /// as 0 instead of throwing on the cast.
            /// </summary>
            public static int GetTotalGamesPlayed(System.Web.HttpApplication app)
            {
                return app.Application["FlappyBird_TotalGamesPlayed"] != null 
                    ? (int)app.Application["FlappyBird_TotalGamesPlayed"] 
                    : 0;
            }
            
            public static int GetHighestScore(System.Web.HttpApplication app)
            {
                return app.Application["FlappyBird_HighestScore"] != null 
                    ? (int)app.Application["FlappyBird_HighestScore"] 
                    : 0;
            }
            
            public static int GetActivePlayers(System.Web.HttpApplication app)
            {
                return app.Application["FlappyBird_ActivePlayers"] != null 
                    ? (int)app.Application["FlappyBird_ActivePlayers"] 
                    : 0;
            }
            
            public static TimeSpan GetUptime(System.Web.HttpApplication app)
            {
                // Without a stored start time the uptime is measured from now, giving about zero.
                DateTime startTime = app.Application["FlappyBird_StartTime"] != null 
                    ? (DateTime)app.Application["FlappyBird_StartTime"] 
                    : DateTime.Now;
                return DateTime.Now - startTime;
            }
        }
    }
}
