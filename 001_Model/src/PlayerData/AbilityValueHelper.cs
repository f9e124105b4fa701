/*
 * Maps an integer ability value to a letter grade, S down to G, in bands two points wide.
 */
namespace Model.PlayerData
{
    /// <summary>選手能力値ヘルパークラス</summary>
    public static class AbilityValueHelper
    {
        /// <summary> 選手能力値をアルファベットに変換する </summary>
        public static string ConvertAbilityValueToAlphabet(int value)
        {
            // For example, 13 returns B, and anything below 4, negatives included, returns G.
            if (value >= 16) { return "S"; }
            if (value >= 14) { return "A"; }
            if (value >= 12) { return "B"; }
            if (value >= 10) { return "C"; }
            if (value >= 8) { return "D"; }
            if (value >= 6) { return "E"; }
            if (value >= 4) { return "F"; }
            return "G";
        }
    }
}
