/*
 * Defines the two data types of the score board. ValidationResult is a read-only validation
 * outcome that can only be built through Success or Error. ScoreEntry is a serializable score
 * record, which lets it be stored in session state; it can render its own age and tell whether it
 * beats a player's earlier scores.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace FlappyBirdWebApp
{
    /// <summary>
    /// Validasyon sonucu taşıyan sınıf
    /// </summary>
    public class ValidationResult
    {
        public bool IsValid { get; private set; }
        public string ErrorMessage { get; private set; } = string.Empty;
        public string PlayerName { get; private set; } = string.Empty;
        public int Score { get; private set; }

        /// <summary>
        /// Private, so callers must use Success or Error; Success leaves ErrorMessage empty, and
        /// Error leaves the name empty and the score 0.
        /// </summary>
        private ValidationResult(bool isValid, string errorMessage = "", string playerName = "", int score = 0)
        {
            IsValid = isValid;
            ErrorMessage = errorMessage;
            PlayerName = playerName;
            Score = score;
        }

        public static ValidationResult Success(string playerName, int score)
        {
            return new ValidationResult(true, playerName: playerName, score: score);
        }

        public static ValidationResult Error(string errorMessage)
        {
            return new ValidationResult(false, errorMessage);
        }
    }

    /// <summary>
    /// Skor kaydı için veri taşıyan sınıf
    /// </summary>
    [Serializable]
    public class ScoreEntry
    {
        public string PlayerName { get; set; } = string.Empty;
        public int Score { get; set; }
        /// <summary>
        /// Defaults to creation time, so an entry built without a PlayDate counts as played just
        /// now.
        /// </summary>
        public DateTime PlayDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Oyun tarihini daha kullanıcı dostu formatta döndür
        /// </summary>
        public string GetTimeSincePlay()
        {
            try
            {
                var timeSince = DateTime.Now - PlayDate;

                // Thresholds are checked from smallest up: 90 minutes gives '1 saat önce' through
                // whole hours, 3.5 days gives '3 gün önce', and 7 days or more gives the date. A
                // PlayDate in the future gives negative minutes and lands in the first branch.
                if (timeSince.TotalMinutes < 1)
                    return "Az önce";
                else if (timeSince.TotalMinutes < 60)
                    return $"{(int)timeSince.TotalMinutes} dakika önce";
                else if (timeSince.TotalDays < 1)
                    return $"{(int)timeSince.TotalHours} saat önce";
                else if (timeSince.TotalDays < 7)
                    return $"{(int)timeSince.TotalDays} gün önce";
                else
                    return PlayDate.ToString("dd.MM.yyyy");
            }
            catch
            {
                return "Bilinmiyor";
            }
        }

        /// <summary>
        /// En yüksek skor mu kontrol et
        /// </summary>
        public bool IsNewRecord(List<ScoreEntry> allScores, string playerName)
        {
            try
            {
                var playerScores = allScores.Where(s => 
                    string.Equals(s.PlayerName, playerName, StringComparison.OrdinalIgnoreCase) && 
                    s.PlayDate < PlayDate);

                // Only earlier entries of the same name count, matched ignoring case but not
                // surrounding whitespace. A tie is not a record: an earlier best of 20 with Score
                // 20 gives false, and no earlier entry gives true.
                return !playerScores.Any() || playerScores.Max(s => s.Score) < Score;
            }
            catch
            {
                return false;
            }
        }
    }
} 
