/*
 * Runs the score board page, keeping a per-user list of scores in Session under one key. Every
 * request defines the browser functions updateScore and resetScore, which are bound to the hidden
 * score field. The first GET resets that field and binds the grid. A save goes through
 * ValidateScoreInput, SaveScore, the application's UpdateGameStats and then HandleSuccessfulSave,
 * which reloads the grid and queues browser scripts. GetScoresFromSession is the only reader of
 * the list, and it reseeds sample entries whenever the key is missing. Messages reach the user
 * only as startup scripts registered through ScriptManager.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace FlappyBirdWebApp
{
    public partial class Default : System.Web.UI.Page
    {
        // Sabit tanımlar - daha iyi bakım için
        private const int MAX_PLAYER_NAME_LENGTH = 50;
        /// <summary>
        /// Upper bound on entries kept in Session after each save; entries that rank lower are
        /// dropped.
        /// </summary>
        private const int MAX_SCORES_TO_KEEP = 50;
        /// <summary>
        /// Only this many rows reach the grid; a larger stored list also triggers the console note
        /// from ShowScoreCountInfo.
        /// </summary>
        private const int TOP_SCORES_TO_DISPLAY = 20;
        /// <summary>
        /// Save, load, clear and the public score queries all use this key, so they share the same
        /// List&lt;ScoreEntry&gt;.
        /// </summary>
        private const string SCORES_SESSION_KEY = "FlappyScores";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The client functions are registered on every request, since each response calls
            // them; setup runs only on the first GET, and the button handlers reload the grid.
            RegisterClientScripts();
            if (!IsPostBack)
            {
                InitializePage();
            }
        }

        /// <summary>
        /// Sayfayı ilk yüklediğimizde gerekli başlangıç ayarlarını yapar
        /// </summary>
        private void InitializePage()
        {
            try
            {
                // Gizli alanı sıfırla
                if (hdnCurrentScore != null)
                {
                    // Resetting registers a startup call to resetScore(), which
                    // RegisterClientScripts defined earlier in this same request.
                    ResetCurrentScore();
                }
                else
                {
                    // Without the hidden field the reset is skipped, but the grid still loads
                    // below.
                    LogError("Hidden field not found", new NullReferenceException("hdnCurrentScore is null"));
                }

                // Skor verilerini yükle
                LoadScoreData();
            }
            catch (Exception ex)
            {
                // Hata durumunda kullanıcıya bilgi ver
                LogError("Page initialization error", ex);
                ShowAlert("Sayfa yüklenirken bir hata oluştu.");
            }
        }

        /// <summary>
        /// Client-side JavaScript fonksiyonlarını kaydet
        /// </summary>
        private void RegisterClientScripts()
        {
            try
            {
                // Hidden field null check
                if (hdnCurrentScore == null)
                {
                    // Returning early means updateScore and resetScore are not defined in the
                    // browser for this response.
                    LogError("Cannot register scripts", new NullReferenceException("hdnCurrentScore is null"));
                    return;
                }

                // Skor güncelleme fonksiyonu
                string scriptCode = @"
                    function updateScore(newScore) {
                        if (newScore && newScore > 0) {
                            var hiddenField = document.getElementById('" + hdnCurrentScore.ClientID + @"');
                            if (hiddenField) {
                                hiddenField.value = newScore;
                            }
                            var currentScoreLabel = document.getElementById('currentScore');
                            if (currentScoreLabel) {
                                currentScoreLabel.textContent = newScore;
                            }
                        }
                    }
                    
                    function resetScore() {
                        var hiddenField = document.getElementById('" + hdnCurrentScore.ClientID + @"');
                        if (hiddenField) {
                            hiddenField.value = '0';
                        }
                        var currentScoreLabel = document.getElementById('currentScore');
                        if (currentScoreLabel) {
                            currentScoreLabel.textContent = '0';
                        }
                    }";

                // The ClientID is spliced into both functions because the rendered id of the
                // hidden field can differ from its server ID. updateScore ignores missing, zero or
                // negative values, so updateScore(7) writes 7 but updateScore(0) does nothing, and
                // only resetScore writes '0'. Both functions mirror the value into the element
                // with id currentScore. Passing true wraps the code in script tags.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "gameScripts", scriptCode, true);
            }
            catch (Exception ex)
            {
                LogError("Register client scripts error", ex);
            }
        }

        /// <summary>
        /// Skor kaydetme butonuna basıldığında çalışır
        /// </summary>
        protected void btnSaveScore_Click(object sender, EventArgs e)
        {
            try
            {
                // Null check kontrolleri
                if (txtPlayerName == null || hdnCurrentScore == null)
                {
                    ShowAlert("Sayfa kontrolleri düzgün yüklenmedi. Sayfayı yenileyin.");
                    return;
                }

                // Kullanıcı girdisini doğrula
                var validationResult = ValidateScoreInput();
                // The first failing check decides the message; a valid result carries the trimmed
                // name and the parsed score.
                if (!validationResult.IsValid)
                {
                    ShowAlert(validationResult.ErrorMessage);
                    return;
                }

                // Skoru kaydet
                if (SaveScore(validationResult.PlayerName, validationResult.Score))
                {
                    ((flpybird.Global_asax)Context.ApplicationInstance).UpdateGameStats(validationResult.Score);
                    // Reached only after SaveScore returned true and UpdateGameStats ran. If the
                    // cast of the application instance above throws, the score is already stored,
                    // this refresh is skipped and the catch shows the generic alert.
                    HandleSuccessfulSave();
                }
                else
                {
                    ShowAlert("Skor kaydedilirken bir hata oluştu. Lütfen tekrar deneyin.");
                }
            }
            catch (Exception ex)
            {
                LogError("Score save error", ex);
                ShowAlert("Beklenmeyen bir hata oluştu. Lütfen tekrar deneyin.");
            }
        }

        /// <summary>
        /// Tüm skorları temizle butonuna basıldığında çalışır
        /// </summary>
        protected void btnClearScores_Click(object sender, EventArgs e)
        {
            try
            {
                // After the key is removed, ClearAllScores reloads the grid through
                // GetScoresFromSession, which reseeds the sample entries, so a clear shows the
                // samples rather than an empty table.
                ClearAllScores();
            }
            catch (Exception ex)
            {
                LogError("Clear scores error", ex);
                ShowAlert("Skorlar temizlenirken bir hata oluştu.");
            }
        }

        /// <summary>
        /// Kullanıcı girdisini doğrula
        /// </summary>
        private ValidationResult ValidateScoreInput()
        {
            // Null controls give an error result rather than an exception, so the caller always
            // has a message to show.
            if (txtPlayerName == null)
            {
                return ValidationResult.Error("Oyuncu adı kontrolü bulunamadı!");
            }
            
            if (hdnCurrentScore == null)
            {
                return ValidationResult.Error("Skor kontrolü bulunamadı!");
            }

            // The name is trimmed before every check, so '  Ali  ' is validated and stored as
            // 'Ali', and the length limit applies to the trimmed text.
            var playerName = txtPlayerName.Text?.Trim() ?? string.Empty;
            // A missing value is treated as '0', which the score check below rejects.
            var scoreValue = hdnCurrentScore.Value ?? "0";

            // Boş isim kontrolü
            if (string.IsNullOrEmpty(playerName))
            {
                return ValidationResult.Error("Lütfen adınızı girin!");
            }

            // Uzunluk kontrolü
            if (playerName.Length > MAX_PLAYER_NAME_LENGTH)
            {
                // Counted after trimming: 50 characters pass, 51 are rejected.
                return ValidationResult.Error($"Oyuncu adı çok uzun! Maksimum {MAX_PLAYER_NAME_LENGTH} karakter olmalıdır.");
            }

            // İsim içinde geçersiz karakterler olmadığını kontrol et
            if (ContainsInvalidCharacters(playerName))
            {
                return ValidationResult.Error("Oyuncu adında geçersiz karakterler bulunuyor!");
            }

            // Skor kontrolü
            if (!int.TryParse(scoreValue, out int score) || score <= 0)
            {
                // TryParse fails on empty, non-numeric or out-of-range text; '12' passes as 12,
                // while '0', '-3' and 'abc' all end here.
                return ValidationResult.Error("Geçerli bir skor elde etmek için önce oyun oynayın!");
            }

            return ValidationResult.Success(playerName, score);
        }

        /// <summary>
        /// Geçersiz karakterler olup olmadığını kontrol et
        /// </summary>
        private bool ContainsInvalidCharacters(string input)
        {
            // Matching is by lowercase substring, not whole words, so names such as 'Tom & Jerry'
            // or 'Scripter', which contains 'script', are rejected.
            var invalidChars = new[] { "<", ">", "&", "\"", "'", "script", "javascript" };
            var lowerInput = input.ToLower();
            
            return invalidChars.Any(invalid => lowerInput.Contains(invalid));
        }

        /// <summary>
        /// Skoru kaydet
        /// </summary>
        private bool SaveScore(string playerName, int score)
        {
            try
            {
                // Returns the same list instance held in Session, seeded with the samples if
                // absent, so the Add below changes the stored list before the trimmed copy
                // replaces it.
                var scores = GetScoresFromSession();
                var newScore = new ScoreEntry
                {
                    PlayerName = playerName,
                    Score = score,
                    PlayDate = DateTime.Now
                };

                scores.Add(newScore);

                // Skorları skora göre sırala ve en iyi MAX_SCORES_TO_KEEP tanesini tut
                scores = scores
                    .OrderByDescending(s => s.Score)
                    .ThenByDescending(s => s.PlayDate) // Eşitlik durumunda en yeni önce
                    .Take(MAX_SCORES_TO_KEEP)
                    .ToList();

                // Skorları session'a kaydet
                Session[SCORES_SESSION_KEY] = scores;

                // Returns true even when the new entry ranks below all kept entries and is trimmed
                // away. Ties in score keep the newer entry, so a new score equal to the 50th one
                // pushes the older entry out.
                return true;
            }
            catch (Exception ex)
            {
                LogError("Save score error", ex);
                // Logged and reported as false so the click handler shows its save-failed alert.
                return false;
            }
        }

        /// <summary>
        /// Session'dan skorları getir (ilk kez ise örnek verilerle doldur)
        /// </summary>
        private List<ScoreEntry> GetScoresFromSession()
        {
            // The 'as' cast yields null both for a missing key and for a value of another type;
            // both cases are reseeded below.
            var scores = Session[SCORES_SESSION_KEY] as List<ScoreEntry>;
            
            if (scores == null)
            {
                // İlk kez çalışıyorsa örnek verilerle başla
                scores = GetInitialSampleData();
                // Stored at once so later reads in this session share this list instead of
                // building new samples.
                Session[SCORES_SESSION_KEY] = scores;
            }

            return scores;
        }

        /// <summary>
        /// Başlangıç örnek verileri
        /// </summary>
        private List<ScoreEntry> GetInitialSampleData()
        {
            // Dates are relative to the call time, so right after seeding the top entry (weekAgo
            // plus 2 days) shows as 5 days old, and the AddHours(12) entry shows as 6 days old.
            var weekAgo = DateTime.Now.AddDays(-7);
            return new List<ScoreEntry>()
            {
                new ScoreEntry { PlayerName = "Pro Gamer 🎮", Score = 25, PlayDate = weekAgo.AddDays(2) },
                new ScoreEntry { PlayerName = "Flappy Master", Score = 20, PlayDate = weekAgo.AddDays(3) },
                new ScoreEntry { PlayerName = "Bird Whisperer", Score = 18, PlayDate = weekAgo.AddDays(4) },
                new ScoreEntry { PlayerName = "Sky Walker ⭐", Score = 15, PlayDate = weekAgo.AddDays(5) },
                new ScoreEntry { PlayerName = "Wing Commander", Score = 12, PlayDate = weekAgo.AddDays(6) },
                new ScoreEntry { PlayerName = "Rookie Pilot", Score = 8, PlayDate = weekAgo.AddHours(12) },
                new ScoreEntry { PlayerName = "Flying Novice", Score = 5, PlayDate = weekAgo.AddHours(6) },
                new ScoreEntry { PlayerName = "First Timer", Score = 3, PlayDate = weekAgo.AddHours(2) }
            };
        }

        /// <summary>
        /// Tüm skorları temizle
        /// </summary>
        private void ClearAllScores()
        {
            // Session'dan skorları temizle
            Session.Remove(SCORES_SESSION_KEY);
            
            // Tabloyu yeniden yükle
            LoadScoreData();

            // Mevcut skoru sıfırla
            ResetCurrentScore();

            // Başarı mesajı göster
            ShowAlert("🧹 Tüm skorlar başarıyla temizlendi!");
        }

        /// <summary>
        /// Skor tablosunu yükle - Session'dan
        /// </summary>
        private void LoadScoreData()
        {
            try
            {
                // GridView null check
                if (gvScores == null)
                {
                    LogError("GridView control not found", new NullReferenceException("gvScores is null"));
                    return;
                }

                var scores = GetScoresFromSession();

                // DataTable oluştur
                var dataTable = CreateScoreDataTable();

                // En iyi TOP_SCORES_TO_DISPLAY skoru sırala (zaten sıralanmış ama emin olmak için)
                var topScores = scores
                    .OrderByDescending(s => s.Score)
                    .ThenByDescending(s => s.PlayDate)
                    .Take(TOP_SCORES_TO_DISPLAY)
                    .ToList();

                // DataTable'ı doldur
                PopulateScoreTable(dataTable, topScores);

                // GridView'e bağla
                gvScores.DataSource = dataTable;
                gvScores.DataBind();

                // Toplam skor sayısını göster (eğer TOP_SCORES'tan fazlaysa)
                if (scores.Count > TOP_SCORES_TO_DISPLAY)
                {
                    // The note appears only when more than 20 entries are stored, e.g. 8 samples
                    // plus 13 saves gives 21.
                    ShowScoreCountInfo(scores.Count);
                }
            }
            catch (Exception ex)
            {
                LogError("Load score data error", ex);
                ShowAlert("Skor tablosu yüklenirken hata oluştu: " + ex.Message);
                
                // GridView'e boş bir tabla bind et (error state için)
                if (gvScores != null)
                {
                    try
                    {
                        // Binds an empty table with the same five columns so the grid shows no
                        // rows in the error state.
                        gvScores.DataSource = CreateScoreDataTable();
                        gvScores.DataBind();
                    }
                    catch (Exception bindEx)
                    {
                        LogError("GridView bind error", bindEx);
                    }
                }
            }
        }

        /// <summary>
        /// Score DataTable oluştur
        /// </summary>
        private DataTable CreateScoreDataTable()
        {
            // Column names must match the keys PopulateScoreTable writes; Rank and PlayDate are
            // strings because they hold preformatted text.
            var table = new DataTable();
            table.Columns.Add("Rank", typeof(string));
            table.Columns.Add("PlayerName", typeof(string));
            table.Columns.Add("Score", typeof(int));
            table.Columns.Add("PlayDate", typeof(string));
            table.Columns.Add("TimeSince", typeof(string));
            return table;
        }

        /// <summary>
        /// Score tablosunu doldur
        /// </summary>
        private void PopulateScoreTable(DataTable table, List<ScoreEntry> scores)
        {
            for (int i = 0; i < scores.Count; i++)
            {
                var row = table.NewRow();
                // Rank comes from list position, so equal scores still get distinct ranks, e.g.
                // two scores of 20 in second place become ranks 2 and 3.
                row["Rank"] = GetRankDisplay(i + 1);
                row["PlayerName"] = scores[i].PlayerName;
                row["Score"] = scores[i].Score;
                // Formatted on the server as day.month.year with 24-hour time, so it reflects the
                // server's clock.
                row["PlayDate"] = scores[i].PlayDate.ToString("dd.MM.yyyy HH:mm");
                // Computed at bind time, so this text changes only when the grid is rebound.
                row["TimeSince"] = scores[i].GetTimeSincePlay();
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Sıra numarasını görsel olarak göster
        /// </summary>
        private string GetRankDisplay(int rank)
        {
            // Ranks 1 to 3 get medals, 4 to 10 a trophy and anything higher a chart icon; with 20
            // rows shown, ranks 11 to 20 take the last branch.
            switch (rank)
            {
                case 1: return "🥇 1.";
                case 2: return "🥈 2.";
                case 3: return "🥉 3.";
                default: 
                    if (rank <= 10) return $"🏆 {rank}.";
                    else return $"📊 {rank}.";
            }
        }

        /// <summary>
        /// Toplam skor sayısı bilgisi göster
        /// </summary>
        private void ShowScoreCountInfo(int totalScores)
        {
            // Goes to the browser console only, under its own key 'scoreInfo', so it does not
            // collide with alerts.
            var scriptCode = $@"console.log('Toplam {totalScores} skor kaydedildi. En iyi {TOP_SCORES_TO_DISPLAY} tanesi gösteriliyor.');";
            ScriptManager.RegisterStartupScript(this, this.GetType(), "scoreInfo", scriptCode, true);
        }

        /// <summary>
        /// Başarılı kaydetme sonrası işlemler
        /// </summary>
        private void HandleSuccessfulSave()
        {
            // Tabloyu yenile
            LoadScoreData();

            // Form alanlarını temizle
            ClearInputFields();

            // Gizli alanı sıfırla
            ResetCurrentScore();

            // Başarı mesajı göster
            ShowAlert("🎉 Skorunuz başarıyla kaydedildi! Tebrikler!");

            // İsim kutusuna focus ver
            var focusScript = $"setTimeout(function() {{ document.getElementById('{txtPlayerName.ClientID}').focus(); }}, 1000);";
            // Registered after the alert, so its one-second timer starts only once the blocking
            // alert has been closed.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "successSave", focusScript, true);
        }

        /// <summary>
        /// Giriş alanlarını temizle
        /// </summary>
        private void ClearInputFields()
        {
            // Only the name box is cleared; the score field is reset separately by
            // ResetCurrentScore.
            txtPlayerName.Text = "";
        }

        /// <summary>
        /// Mevcut skoru sıfırla
        /// </summary>
        private void ResetCurrentScore()
        {
            if (hdnCurrentScore != null)
            {
                hdnCurrentScore.Value = "0";
            }
            
            // JavaScript tarafında da sıfırla
            ScriptManager.RegisterStartupScript(this, this.GetType(), "resetScore", 
                "resetScore();", true);
        }

        /// <summary>
        /// Kullanıcıya mesaj göster
        /// </summary>
        private void ShowAlert(string message)
        {
            // Escapes single quotes and newlines so the text stays inside the single-quoted alert
            // literal; a newline becomes backslash-n.
            var encodedMessage = message.Replace("'", "\\'").Replace("\n", "\\n");
            var scriptCode = $"alert('{encodedMessage}');";
            // Every alert uses the key 'alert', and a second registration with the same type and
            // key in one request is ignored, so only the first message of a request is shown.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "alert", scriptCode, true);
        }

        /// <summary>
        /// Hata loglamak için
        /// </summary>
        private void LogError(string context, Exception ex)
        {
            try
            {
                // Debug.WriteLine is compiled in only when DEBUG is defined, so other builds log
                // nothing.
                var errorDetails = $"{context}: {ex.Message}\nStackTrace: {ex.StackTrace}";
                Debug.WriteLine(errorDetails);
            }
            catch
            {
                // Logging hatası olduğunda sessizce geç
            }
        }

        /// <summary>
        /// Oyuncunun en yüksek skorunu getir
        /// </summary>
        public int GetPlayerBestScore(string playerName)
        {
            try
            {
                // Blank names return 0 without touching Session, so no samples are seeded.
                if (string.IsNullOrWhiteSpace(playerName))
                    return 0;

                var scores = GetScoresFromSession();
                // Both sides are trimmed and compared ignoring case, so ' ali ' matches a stored
                // 'Ali'.
                var playerScores = scores.Where(s => 
                    string.Equals(s.PlayerName.Trim(), playerName.Trim(), StringComparison.OrdinalIgnoreCase));

                // Gives 0 both when the player has no entry and, below, on any error.
                return playerScores.Any() ? playerScores.Max(s => s.Score) : 0;
            }
            catch (Exception ex)
            {
                LogError("Get player best score error", ex);
                return 0;
            }
        }

        /// <summary>
        /// En iyi skorları getir
        /// </summary>
        public List<ScoreEntry> GetTopScores(int count = 10)
        {
            try
            {
                var scores = GetScoresFromSession();
                // A count of zero or less gives an empty list; the default returns the ten best,
                // newest first among ties.
                return scores
                    .OrderByDescending(s => s.Score)
                    .ThenByDescending(s => s.PlayDate)
                    .Take(count)
                    .ToList();
            }
            catch (Exception ex)
            {
                LogError("Get top scores error", ex);
                return new List<ScoreEntry>();
            }
        }
    }
}
