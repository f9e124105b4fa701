/*
 * Tracks a runner's movement state. Bases are numbered with 0 as the batter's box and 1–3 as the
 * bases. Start, next-target and final-target bases are all derived from OverBaseCount together
 * with the BackRun, IsStop and NeedBackRun flags. The forward final target is snapshotted in the
 * constructor and can later be changed through the FinalTargetBase setter.
 * RemainingTimeToFinalBase combines the time left to the next base with a whole-base time computed
 * from the runner's speed.
 */
using Common;
using System;

namespace Model.Game.Data
{
    /// <summary>
    /// ランナーの状態
    /// </summary>
    public class RunnerStatus
    {
        /// <summary>
        /// 最終到達塁
        /// </summary>
        private int _FinalTargetBase;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="gameMemberAbility"></param>
        public RunnerStatus(GameMemberAbility gameMemberAbility, int runnerNumber, int remainingTimeToNextBase, int overBaseCount,
                            bool backRun, bool isSteal)
        {
            MemberAbility = gameMemberAbility;
            RunnerNumber = runnerNumber;
            RemainingTimeToNextBase = remainingTimeToNextBase;
            OverBaseCount = overBaseCount;
            BackRun = backRun;
            IsSteal = isSteal;
            // This must come after OverBaseCount and BackRun are assigned, because TargetBase
            // reads them. IsStop is still false at this point, so overBaseCount 1 with backRun
            // false stores 2.
            _FinalTargetBase = TargetBase;
        }

        /// <summary>
        /// メンバーの能力
        /// </summary>
        public GameMemberAbility MemberAbility { get; set; }

        /// <summary>
        /// ランナーの場所の番号(打席:0, 1塁:1, 2塁:2, 3塁:3)
        /// </summary>
        public int RunnerNumber { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public MPoint Point { get; set; }

        /// <summary>
        /// 戻るかどうか
        /// </summary>
        public bool BackRun { get; set; }

        /// <summary>
        /// 戻る必要があるかどうか
        /// </summary>
        public bool NeedBackRun { get; set; }

        /// <summary>
        /// 次の塁到達までの残り時間
        /// </summary>
        public int RemainingTimeToNextBase { get; set; }

        /// <summary>
        /// 最終到達塁までの残り時間
        /// </summary>
        public int RemainingTimeToFinalBase
        {
            get
            {
                // Adds one full base time per base between the next target and the final one,
                // using Abs so backward runs count too. For example, 5 remaining, target 2, final
                // 4 and 10 per base gives 5 + 20 = 25.
                int time = RemainingTimeToNextBase;
                if (TargetBase == FinalTargetBase)
                {
                    return time;
                }

                int DistanceSum = Math.Abs(FinalTargetBase - TargetBase);

                time += AllTimeForBaseDistance * DistanceSum;

                return time;
            }
        }

        /// <summary>
        /// １塁あたりで到達するのにかかる時間
        /// </summary>
        public int AllTimeForBaseDistance
        {
            get
            {
                // Rounds up to whole time units: a quotient of 9.2 becomes 10.
                return (int)Math.Ceiling(Constants.BaseDistance / MemberAbility.RunSpeed);
            }
        }

        /// <summary>
        /// オーバーしている塁数(進塁数の目標としても使用)
        /// </summary>
        public int OverBaseCount { get; set; }

        /// <summary>
        /// 停止
        /// </summary>
        public bool IsStop { get; set; }

        /// <summary>
        /// 盗塁かどうか
        /// </summary>
        public bool IsSteal { get; set; }

        /// <summary>
        /// 走力
        /// </summary>
        public double Run
        {
            get
            {
                return this.MemberAbility.Run;
            }
        }

        /// <summary>
        /// 状況判断
        /// </summary>
        public double Wisdom
        {
            get
            {
                return this.MemberAbility.Wisdom;
            }
        }

        /// <summary>
        /// 出発塁
        /// </summary>
        public int FromBase
        {
            get
            {
                // A runner going backward departs from the base past its target. When not stopped,
                // this is OverBaseCount + 1.
                if (!BackRun)
                {
                    return this.OverBaseCount;
                }
                else
                {
                    return this.TargetBase + 1;
                }
            }
        }

        /// <summary>
        /// 到達塁
        /// </summary>
        public int TargetBase
        {
            get
            {
                // A stopped runner targets the base it is counted on. Otherwise a forward runner
                // targets the next base, and a backward runner targets OverBaseCount.
                if (IsStop)
                {
                    return this.OverBaseCount;
                }

                if (!BackRun)
                {
                    return this.OverBaseCount + 1;
                }
                else
                {
                    return this.OverBaseCount;
                }
            }
        }

        /// <summary>
        /// 最終到達塁
        /// </summary>
        public int FinalTargetBase
        {
            get
            {
                // The stored value, which the setter also writes, is used only when moving forward
                // and not stopped. A backward runner that must return heads to RunnerNumber, its
                // starting base, and otherwise to OverBaseCount.
                if (IsStop)
                {
                    return this.OverBaseCount;
                }

                if (!this.BackRun)
                {
                    return _FinalTargetBase;
                }
                else
                {
                    if (NeedBackRun)
                    {
                        return this.RunnerNumber;
                    }
                    return this.OverBaseCount;
                }
            }
            set
            {
                _FinalTargetBase = value;
            }
        }

        /// <summary>
        /// 次の塁に到達できるかどうか
        /// </summary>
        public bool CanReachNextBase { get; set; }

        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string DebugInfo { get; set; }
    }
}
