/*
 * Chooses the next pitch by building the missions that apply to the current battery and running
 * them in ascending Priority order. Each mission receives the previous mission's result, so later
 * missions can override earlier ones. A Random mission always starts the list, but a non-empty
 * static debug list replaces the whole built list, Random included. Last, any pitch-out is forced
 * to be a fastball.
 */
using Model.Game.Enum;
using System.Collections.Generic;
using System.Linq;

namespace Model.Game.Data
{
    /// <summary>
    /// 投球のミッションマネージャクラス
    /// </summary>
    public class PitchingMissionManager
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="gameData"></param>
        public PitchingMissionManager(GameData gameData)
        {
            GameData = gameData;
        }

        /// <summary>
        /// 試合データ
        /// </summary>
        private GameData GameData { get; set; }

        /// <summary>
        /// 投球する投球情報を取得する
        /// </summary>
        /// <returns></returns>
        public PitchingBallData GetRequestPitchBall()
        {
            List<PitchingMission> pitchingMissions = new List<PitchingMission>();
            pitchingMissions.Add(new PitchingMission(PitchingMissionKind.Random));
            AddMissions(pitchingMissions);

            // PitchingMissionsForDebug is static, so missions placed in it apply to every manager
            // until the list is cleared.
            if (PitchingMissionsForDebug.Count > 0)
            {
                pitchingMissions.Clear();
                pitchingMissions.AddRange(PitchingMissionsForDebug);
            }

            // This default of a random fast/breaking choice with a Severe course stands if no
            // mission changes it, for example when the debug list holds only AvoidFourBall.
            PitchingBallData requestBall = new PitchingBallData();
            requestBall.IsFastBall = Common.RandomCreator.GetBool();
            requestBall.PitchingCourse = PitchingCourse.Severe;

            // OrderBy is a stable sort on the enum value, so missions with equal Priority keep the
            // order in which they were added.
            var orderedPitchingMissions = pitchingMissions.OrderBy(m => m.Priority);
            foreach (var pitchingMission in orderedPitchingMissions)
            {
                requestBall = pitchingMission.GetRequestBall(GameData, requestBall);
            }

            // This runs after all missions, so a pitch-out is a fastball even when the
            // FastBallPercent override chose otherwise.
            if (requestBall.PitchingCourse == PitchingCourse.PitchOut)
            {
                requestBall.IsFastBall = true;
            }
            return requestBall;
        }

        /// <summary>
        /// ミッションリストにあるミッションをリストに追加
        /// </summary>
        /// <param name="missions"></param>
        private void AddMissions(List<PitchingMission> missions)
        {
            // The wisdom thresholds are cumulative. For example, wisdom 10 adds StrongBall,
            // StrikeFirst, AvoidFourBall and UtilizePitchOut. UtilizeBall additionally needs
            // Control 17, and UtilizeBallByUser and AllSevere are never added here.
            if (GameData.CurrentBatteryWisdom >= 6)
            {
                missions.Add(new PitchingMission(PitchingMissionKind.StrongBall));
            }

            if (GameData.CurrentBatteryWisdom >= 8)
            {
                missions.Add(new PitchingMission(PitchingMissionKind.StrikeFirst));
            }

            if (GameData.CurrentBatteryWisdom >= 10)
            {
                missions.Add(new PitchingMission(PitchingMissionKind.AvoidFourBall));
            }

            if (GameData.CurrentBatteryWisdom >= 10)
            {
                missions.Add(new PitchingMission(PitchingMissionKind.UtilizePitchOut));
            }

            if (GameData.CurrentBatteryWisdom >= 12)
            {
                missions.Add(new PitchingMission(PitchingMissionKind.StrongBallByChangeBallKind));
            }

            if (GameData.CurrentBatteryWisdom >= 14 &&
                GameData.CurrentPitcherAbirity.Control >= 17)
            {
                missions.Add(new PitchingMission(PitchingMissionKind.UtilizeBall));
            }

            if (GameData.CurrentBatteryWisdom >= 14)
            {
                missions.Add(new PitchingMission(PitchingMissionKind.SavingPower));
            }
        }

        /// <summary>
        /// デバッグ用投球のミッション
        /// </summary>
        public static List<PitchingMission> PitchingMissionsForDebug = new List<PitchingMission>();
    }
}
