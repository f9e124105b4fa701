/*
 * Decides the batter's actions for one pitch by running a list of batting missions over a single
 * BattingSwingData. Missions requested in GameData replace the wisdom-based list built by
 * AddMissions, and SwingStrike and CutScantBall are then always added. The list is sorted by
 * Priority and each mission receives the previous result, so missions with a higher priority value
 * run later and overwrite fields that earlier ones set.
 */
using Common;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using System.Collections.Generic;
using System.Linq;
namespace Model.Game.Data
{
    /// <summary>
    /// 打撃ミッションマネージャー
    /// </summary>
    public class BattingMissionManager
    {
        public BattingMissionManager(GameData gameData)
        {
            // The stored GameData is read on every GetSwingData call, so the batter, count and
            // runners used are those current at call time.
            GameData = gameData;
        }

        /// <summary>
        /// GameDataを取得、または設定する
        /// </summary>
        private GameData GameData { get; set; }

        /// <summary>
        /// 現在の打撃ミッションから結果をスイングデータで取得する
        /// </summary>
        /// <param name="actualBallData"></param>
        /// <returns></returns>
        public BattingSwingData GetSwingData(PitchingBallData actualBallData)
        {
            // 打者の考え方をミッションとして生成する
            List<BattingMission> missions = new List<BattingMission>();
            // Even a single requested mission replaces the whole automatic list.
            if (this.GameData.RequestedBattingMissions.Count > 0)
            {
                missions.AddRange(this.GameData.RequestedBattingMissions);
            }
            else
            {
                // オペレーションとフォローはここで生成しない
                AddMissions(missions);
            }
            // フォローのミッションを生成する
            missions.Add(new BattingMission(BattingMissionKind.SwingStrike));
            // These follow-up missions are added in both branches, so requested missions are
            // always combined with the strike-zone swing and the two-strike cut.
            missions.Add(new BattingMission(BattingMissionKind.CutScantBall));
            var retSwingData = new BattingSwingData();
            // 優先順位に応じて結果から打撃ミッションを処理し、実際のスイングデータに反映する
            foreach (var mission in missions.OrderBy((m) => { return m.Priority; }))
            {
                // OrderBy is stable, so missions with equal priority, such as duplicates, run in
                // the order they were added.
                retSwingData = mission.GetSwingData(actualBallData, GameData, retSwingData);
            }
            return retSwingData;
        }

        /// <summary>
        /// ミッションリストにミッションを追加する
        /// </summary>
        /// <param name="missions"></param>
        private void AddMissions(List<BattingMission> missions)
        {
            // いつでもできる盗塁
            missions.Add(new BattingMission(BattingMissionKind.Steal));

            // 知力6以上
            if (GameData.CurrentBatter.Wisdom >= 6)
            {
                // Thresholds are cumulative: 6 adds safety bunt; 8 adds right-side batting and
                // bunt; 10 adds squeeze, hit-and-run and the strong-ball read; 12 adds the sweet
                // read, ability swings, sacrifice fly and gamble start; 20 adds working for a
                // walk. A wisdom-10 batter gets Steal, SafetyBunt, RightBatting, Bunt, Squeeze,
                // HitAndRun and TargetStrongBall.
                missions.Add(new BattingMission(BattingMissionKind.SafetyBunt));
            }
            // 知力8以上
            if (GameData.CurrentBatter.Wisdom >= 8)
            {
                missions.Add(new BattingMission(BattingMissionKind.RightBatting));
            }
            // 知力8以上
            if (GameData.CurrentBatter.Wisdom >= 8)
            {
                missions.Add(new BattingMission(BattingMissionKind.Bunt));
            }
            // 知力10以上
            if (GameData.CurrentBatter.Wisdom >= 10)
            {
                missions.Add(new BattingMission(BattingMissionKind.Squeeze));
                missions.Add(new BattingMission(BattingMissionKind.HitAndRun));
            }
            // 知力10以上
            if (GameData.CurrentBatter.Wisdom >= 10)
            {
                missions.Add(new BattingMission(BattingMissionKind.TargetStrongBall));
            }
            
            // 知力12以上
            if (GameData.CurrentBatter.Wisdom >= 12)
            {
                missions.Add(new BattingMission(BattingMissionKind.TargetSweetAndFastOrBreakingBall));
            }

            // 知力12以上
            if (GameData.CurrentBatter.Wisdom >= 12)
            {
                missions.Add(new BattingMission(BattingMissionKind.FullSwingByAbility));
                missions.Add(new BattingMission(BattingMissionKind.RollBallByAbility));
            }
            // 知力12以上
            if (GameData.CurrentBatter.Wisdom >= 12)
            {
                missions.Add(new BattingMission(BattingMissionKind.SacrificeFly));
            }
            // 知力12以上
            if (GameData.CurrentBatter.Wisdom >= 12)
            {
                missions.Add(new BattingMission(BattingMissionKind.GambleStart));
            }
            // 知力20以上
            if (GameData.CurrentBatter.Wisdom >= 20)
            {
                missions.Add(new BattingMission(BattingMissionKind.TargetFourBall));
            }
        }
    }
}
