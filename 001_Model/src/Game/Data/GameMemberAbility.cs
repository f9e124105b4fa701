/*
 * Turns one game member's stored fielder and pitcher ratings into values that fit the current
 * situation in the game. It reads the shared GameData on every property access and keeps no
 * computed result. The batting ratings (BattingEye, Meet, Power, Wisdom) add captain bonuses,
 * situation and special-ability modifiers and swing-kind effects, and Meet and Power also compress
 * values above 20. The fielding ratings (Run, Defense, Throw) and pitching ratings (Fastball,
 * Breakingball, Control) follow similar chains, and the pitching ones also lose value to stamina.
 * Private helpers supply the shared modifier steps, while static helpers map an ability onto an
 * effect range, a random success check or a random rounding.
 */
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using System;
using System.Linq;

namespace Model.Game.Data
{
    /// <summary>
    /// One instance pairs a member with the game state; it holds no rating values of its own, so
    /// every read reflects the current moment.
    /// </summary>
    public class GameMemberAbility
    {
        /// <summary>
        /// Read on every rating access, so the ratings follow innings, counts, runners and swing
        /// choices without any refresh call.
        /// </summary>
        private GameData GameData { get; set; }

        /// <summary>
        /// Both arguments are stored as given, and every rating getter dereferences them, so they
        /// must be non-null before any property is read.
        /// </summary>
        public GameMemberAbility(GameMember member, GameData gameData)
        {
            this.GameMember = member;
            GameData = gameData;
        }

        /// <summary>
        /// GameMember
        /// </summary>
        public GameMember GameMember { get; private set; }

        /// <summary>
        /// 守備ポジション
        /// </summary>
        public DefensePosition DefensePosition
        {
            get
            {
                return this.GameMember.DefensePosition;
            }
        }

        /// <summary>
        /// 打席での選球眼
        /// </summary>
        public double BattingEye
        {
            get
            {
                // The base is the stored wisdom rating plus 5. Unlike Wisdom, no defense-captain
                // bonus is added here.
                double val = GameMember.Player.FielderAbility.Wisdom + 5;

                val += AddAllAbilityForOffenseTeam(PracticeKind.Wisdom);

                if (GameMember.IsPinchHitter)
                {
                    val += 2;
                }
                // The Bunt special adds 6 only while this member is the current batter and the
                // current at-bat is a bunt.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.Bunt &&
                    GameMember.IsCurrentBatter(GameData) && GameData.CurrentBattingBunt)
                {
                    val += 6;
                }

                // The tutorial shift runs after every bonus, so it moves the final total just
                // before the 1.0 floor.
                val = OffsetTutorialGame(val);

                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// 打席でのミート
        /// </summary>
        public double Meet
        {
            get
            {
                // The order of the chain matters: base and captain bonus, box and situation
                // offsets, pinch hitter, dream-type bonus, swing kind, special abilities, tutorial
                // shift, then +5 and compression above 20.
                double val = GameMember.Player.FielderAbility.Meet;

                val += AddAllAbilityForOffenseTeam(PracticeKind.Meet);

                val = OffsetMeetAndPower(val);
                // 代打
                if (GameMember.IsPinchHitter)
                {
                    val += 2;
                }

                // 勝負強い@ 逆転 or 同点
                if (GameMember.Player.DreamKindType == DreamKindType.LovedByGirls && GameData.IsTurningPointCondition)
                {
                    val += 7;
                }
                // 勝負強いA 終盤シーズン
                else if (GameMember.Player.DreamKindType == DreamKindType.AimingKoshien && GameData.IsClosingInning)
                {
                    val += 6;
                }

                if (GameData.CurrentBattingSwingData != null)
                {
                    // Case order does not matter in a C# switch, so Normal, listed after default,
                    // still matches. Any kind not listed here throws.
                    switch (GameData.CurrentBattingSwingData.BattingSwingKind)
                    {
                        case BattingSwingKind.FullSwing:
                            val -= 2;
                            break;
                        case BattingSwingKind.RightBatting:
                            val += 1;
                            break;
                        case BattingSwingKind.RollBall:
                            val += 1;
                            break;
                        case BattingSwingKind.Bunt:
                        case BattingSwingKind.SafetyBunt:
                        case BattingSwingKind.Squeeze:
                            // Bunt kinds replace everything accumulated so far with 1.5 times
                            // Wisdom, so Wisdom 10 gives 15. Special abilities, the tutorial
                            // shift, +5 and compression still apply afterwards.
                            val = this.Wisdom * 1.5;
                            break;
                        case BattingSwingKind.Cut:
                            // Cut adds MeetOffsetByCut, which shrinks as fouls pile up and can
                            // turn negative.
                            val += MeetOffsetByCut;
                            break;
                        case BattingSwingKind.HitAndRun:
                            val += 4;
                            break;
                        default:
                            throw new Exception("Invalid BattingSwingKind");
                        case BattingSwingKind.Normal:
                            break;
                    }

                    // The bonuses for a guessed ball kind (+3) and a guessed course (+5) are
                    // skipped on bunts and on Cut and HitAndRun swings.
                    if (!GameData.CurrentBattingBunt && GameData.CurrentBattingSwingData.BattingSwingKind != BattingSwingKind.Cut &&
                        GameData.CurrentBattingSwingData.BattingSwingKind != BattingSwingKind.HitAndRun)
                    {
                        if (GameData.CurrentBattingSwingData.IsTargetBallKind == true)
                        {
                            val += 3;
                        }
                        if (GameData.CurrentBattingSwingData.IsTargetCourse == true)
                        {
                            val += 5;
                        }
                    }
                }

                // ConsecutiveHits needs the previous batter to have hit, and FirstBatter needs
                // IsTopBatter. Each adds 3.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.ConsecutiveHits && GameData.IsHitAtLatestBatter)
                {
                    val += 3;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.FirstBatter && GameData.IsTopBatter)
                {
                    val += 3;
                }
                // Chance adds 3 whenever a runner is on second or third, in any inning.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.Chance)
                {
                    if (GameData.SecondRunnerMember != null || GameData.ThirdRunnerMember != null)
                    {
                        val += 3;
                    }
                }
                // The Adversity batting bonus applies from the seventh inning on while the batting
                // team trails.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.Adversity && GameData.CurrentInning >= 7)
                {
                    if (GameData.RunScoreDeltaForAttackTeam < 0)
                    {
                        val += 6;
                    }
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.DecisiveRun)
                {
                    // DecisiveRun fires when the score is tied and a runner is on second or third,
                    // or when the batting team is down by one with runners on both second and
                    // third. Down by one with only a runner on third gets nothing.
                    if ((GameData.RunScoreDeltaForAttackTeam == 0 && (GameData.SecondRunnerMember != null || GameData.ThirdRunnerMember != null)) ||
                        (GameData.RunScoreDeltaForAttackTeam == -1 && GameData.SecondRunnerMember != null && GameData.ThirdRunnerMember != null))
                    {
                        val += 6;
                    }
                }
                // FullBase adds 30 only when exactly three runners are on base.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.FullBase && GameData.AllRunnerMembers.Count == 3)
                {
                    val += 30;
                }
                // AverageHitter adds 3 unconditionally. The HitAndRun special adds 8 on a
                // HitAndRun swing, on top of the +4 that swing kind already gave.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.AverageHitter)
                {
                    val += 3;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.HitAndRun)
                {
                    if (GameData.CurrentBattingSwingData?.BattingSwingKind == BattingSwingKind.HitAndRun)
                    {
                        val += 8;
                    }
                }
                // PinchHitter and DefenseLength repeat in Power, so a pinch hitter with
                // PinchHitter gains 4 on both ratings, and DefenseLength costs 6 on both.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitter && GameMember.IsPinchHitter)
                {
                    val += 4;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.DefenseLength)
                {
                    val -= 6;
                }
                // From the seventh inning on, while the batting team trails, any bench member with
                // PinchHitterGod gives +3 to whichever member this rating is computed for. The
                // matching check in Wisdom also requires the current batter.
                if (this.GameData.CurrentInning >= 7)
                {
                    if (this.GameData.RunScoreDeltaForAttackTeam < 0)
                    {
                        var member = this.GameData.CurrentAttackTeam.CurrentSubMembers.FirstOrDefault(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitterGod);
                        if (member != null)
                        {
                            val += 3;
                        }
                    }
                }

                val = this.OffsetTutorialGame(val);

                // 640以降、ヒットの確率調整
                val += 5;
                // Compression keeps 70% of the excess over 20, so a value of 30 becomes 20 + 7 =
                // 27. Values at or below 20 pass through unchanged.
                if (val > 20)
                {
                    var excess = val - 20;
                    excess = excess * 7 / 10.0;
                    val = 20 + excess;
                }
                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// 打席でのパワー
        /// </summary>
        public double Power
        {
            get
            {
                // Power shares the box and situation offsets with Meet and ends with the same +5
                // and compression, but it has no tutorial shift.
                double val = GameMember.Player.FielderAbility.Power;

                val += AddAllAbilityForOffenseTeam(PracticeKind.Power);

                val = OffsetMeetAndPower(val);

                if (GameData.CurrentBattingSwingData != null)
                {
                    switch (GameData.CurrentBattingSwingData.BattingSwingKind)
                    {
                        // Only the listed kinds are accepted, and any other kind throws. Cut
                        // halves the value accumulated so far and bunt kinds zero it, but later
                        // special bonuses can still raise it again.
                        case Model.Game.Enum.BattingSwingKind.Normal:
                            break;
                        case Model.Game.Enum.BattingSwingKind.HitAndRun:
                            break;
                        case Model.Game.Enum.BattingSwingKind.FullSwing:
                            val += 1;
                            break;
                        case Model.Game.Enum.BattingSwingKind.RightBatting:
                            val -= 2;
                            break;
                        case Model.Game.Enum.BattingSwingKind.RollBall:
                            val -= 2;
                            break;
                        case Model.Game.Enum.BattingSwingKind.Cut:
                            val *= 0.5;
                            break;
                        case Model.Game.Enum.BattingSwingKind.Bunt:
                        case Model.Game.Enum.BattingSwingKind.SafetyBunt:
                        case Model.Game.Enum.BattingSwingKind.Squeeze:
                            val = 0;
                            break;
                        default:
                            throw new Exception("Invalid BattingSwingKind");
                    }
                }

                // BattingOrder4 checks by PlayerId that this player sits at index 3 (fourth) of
                // the attacking team's current lineup, and it pays only on a FullSwing.
                // BattingOrder8 below does the same for index 7.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.BattingOrder4&& GameMember.Player.PlayerId == GameData.CurrentAttackTeam.CurrentPlayingMembers[3].Player.PlayerId)
                {
                    if (GameData.CurrentBattingSwingData?.BattingSwingKind == BattingSwingKind.FullSwing)
                    {
                        val += 4;
                    }
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.BattingOrder8 && GameMember.Player.PlayerId == GameData.CurrentAttackTeam.CurrentPlayingMembers[7].Player.PlayerId)
                {
                    if (GameData.CurrentBattingSwingData?.BattingSwingKind == BattingSwingKind.FullSwing)
                    {
                        val += 6;
                    }
                }
                // TwoStrike adds 6 at two strikes, and ExtraInnings adds 12 from the tenth inning
                // on. FinalMatch reads its flag from EVManager.Instance rather than from GameData.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.TwoStrike && GameData.StrikeCount == 2)
                {
                    val += 6;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.FinalMatch && EVManager.Instance.IsFinalGame)
                {
                    val += 6;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.ExtraInnings && GameData.CurrentInning >= 10)
                {
                    val += 12;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.WalkOff)
                {
                    // WalkOff applies in the bottom half of the ninth inning or later. score adds
                    // the runners and the batter to the run delta. Trailing by 2 with two on gives
                    // 2 + 1 - 2 = 1, so +12. Trailing by 3 with two on gives 0, so nothing.
                    if (GameData.CurrentInning >= 9 && GameData.IsCurrentInningTop == false)
                    {
                        var score = GameData.AllRunnerMembers.Count + 1 + GameData.RunScoreDeltaForAttackTeam;
                        if (score > 0)
                        {
                            val += 12;
                        }
                    }
                }
                // PowerHitter adds 2 unconditionally.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.PowerHitter)
                {
                    val += 2;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitter && GameMember.IsPinchHitter)
                {
                    val += 4;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.DefenseLength)
                {
                    val -= 6;
                }

                // 640以降、ヒットの確率調整
                val += 5;
                // Power keeps 80% of the excess over 20, so 30 becomes 28.
                if (val > 20)
                {
                    var excess = val - 20;
                    excess = excess * 8 / 10.0;
                    val = 20 + excess;
                }
                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// 打撃、走塁時の走力
        /// </summary>
        public double Run
        {
            get
            {
                // The offense and defense captain bonuses are both summed before halving and
                // shifting, so a raw 15 with no bonus gives 20 and a raw 0 gives 12.5.
                double value = (this.GameMember.Player.FielderAbility.Run + AddAllAbilityForOffenseTeam(PracticeKind.Run) + AddAllAbilityForDefenseTeam(PracticeKind.Run)) * 0.5 + 12.5;

                return Math.Max(value, 1.0);
            }
        }

        /// <summary>
        /// 捕球の値
        /// </summary>
        public double Defense
        {
            get
            {
                // The catching value is raw Defense, then the defense-captain bonus, then the fit,
                // substitution and dream offsets, then +5.
                double val = GameMember.Player.FielderAbility.Defense;

                val += AddAllAbilityForDefenseTeam(PracticeKind.Defense);

                val += GetDefenseAndThrowOffset();

                // 640以降、エラーの確率調整
                val += 5;

                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// 送球の値
        /// </summary>
        public double Throw
        {
            get
            {
                // Throw starts from the same Defense rating and offsets as Defense, skips the +5,
                // and is halved later.
                double val = GameMember.Player.FielderAbility.Defense;

                val += AddAllAbilityForDefenseTeam(PracticeKind.Defense);

                // 640以降、ゴロ処理力を送球に反映させないように修正
                val += GetDefenseAndThrowOffset();

                // Raw Defense above 15 counts a second time for the part over 15, so a raw 18 adds
                // another 3.
                if (GameMember.Player.FielderAbility.Defense > 15)
                {
                    val += GameMember.Player.FielderAbility.Defense - 15;
                }

                // Throwing adds 2 at any position except catcher, LaserBeam adds 8 only for
                // outfielders, and BadThrow takes off 14 everywhere. All of these come before the
                // halving, so each keeps only half its size.
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.Throwing && GameMember.DefensePosition != DefensePosition.Catcher)
                {
                    val += 2;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.LaserBeam && GameMember.DefensePosition.IsOutFielder())
                {
                    val += 8;
                }
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.BadThrow)
                {
                    val -= 14;
                }

                // 640以降、守備力を送球に反映させないように修正
                val *= 0.5;
                // With no other offsets, a raw 18 gives 18 + 3 = 21, halved to 10.5, plus 12.5 =
                // 23.
                val += 12.5;

                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// 用兵
        /// </summary>
        public double Wisdom
        {
            get
            {
                // Meet's bunt case and MeetOffsetByCut both read this value, so any change here
                // also shifts them. Both captain bonuses apply.
                double val = GameMember.Player.FielderAbility.Wisdom;

                val += AddAllAbilityForOffenseTeam(PracticeKind.Wisdom);
                val += AddAllAbilityForDefenseTeam(PracticeKind.Wisdom);

                // The pinch-hitter, Bunt and PinchHitterGod bonuses here all require this member
                // to be the current batter.
                if (GameMember.IsPinchHitter && GameMember.IsCurrentBatter(GameData))
                {
                    val += 2;
                }
                val += AddValueByFavoriteComic();
                if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.Bunt &&
                    GameMember.IsCurrentBatter(GameData) && GameData.CurrentBattingBunt)
                {
                    val += 6;
                }
                if (this.GameData.CurrentInning >= 7)
                {
                    if (this.GameData.RunScoreDeltaForAttackTeam < 0)
                    {
                        var member = this.GameData.CurrentAttackTeam.CurrentSubMembers.FirstOrDefault(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitterGod);
                        if (member != null && GameMember.IsCurrentBatter(GameData))
                        {
                            val += 3;
                        }
                    }
                }
                // 640以降、ヒットの確率調整
                val += 5;

                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// ミートとパワーの平均
        /// </summary>
        public double MeetAndPower
        {
            get
            {
                // This is a plain average of the two batting ratings, and each read recomputes
                // both getters in full.
                return (Meet + Power) / 2;
            }
        }

        /// <summary>
        /// 走塁時に次の塁への到達タイム
        /// </summary>
        public double RunSpeed
        {
            get
            {
                // Run is scaled by Constants.RunSpeedOffSet, so the result grows in proportion to
                // Run.
                return Run * Constants.RunSpeedOffSet;
            }
        }

        /// <summary>
        /// Sの効果込みのミート
        /// </summary>
        public double MeetWithOffsetByS
        {
            get
            {
                double val = Meet;

                return val;
            }
        }

        /// <summary>
        /// 球速
        /// </summary>
        public double Fastball
        {
            get
            {
                // The pitch chain is raw value, defense-captain bonus, +1 in relief, -1 for a
                // non-pitcher, stamina loss, shared special bonuses, then +5. Breakingball follows
                // the same chain.
                double val = GameMember.Player.PitcherAbility.Fastball;

                val += AddAllAbilityForDefenseTeam(PracticeKind.Fastball);

                if (GameMember.IsRelief)
                {
                    val += 1;
                }
                if (GameMember.IsPitcher == false)
                {
                    // 2 - 1 evaluates to 1, so a non-pitcher loses one point.
                    val -= 2 - 1;// 640からscs調整
                }

                // Stamina loss comes before the special bonuses, so boosts such as LastInning are
                // not reduced by fatigue.
                val = DownValueByRemainingStamina(val);

                val = AddBySpecialAbilityForFastAndBreakingBall(val);
                val += 5;

                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// 変化球
        /// </summary>
        public double Breakingball
        {
            get
            {
                double val = GameMember.Player.PitcherAbility.Breakingball;

                val += AddAllAbilityForDefenseTeam(PracticeKind.Breakingball);

                if (GameMember.IsRelief)
                {
                    val += 1;
                }
                if (GameMember.IsPitcher == false)
                {
                    val -= 2 - 1;// 640からscs調整
                }

                val = DownValueByRemainingStamina(val);

                val = AddBySpecialAbilityForFastAndBreakingBall(val);
                val += 5;

                return Math.Max(val, 1.0);
            }
        }

        /// <summary>
        /// コントロール
        /// </summary>
        public double Control
        {
            get
            {
                double val = GameMember.Player.PitcherAbility.Control;

                val += AddAllAbilityForDefenseTeam(PracticeKind.Control);

                if (GameMember.IsRelief)
                {
                    val += 1;
                }
                if (GameMember.IsPitcher == false)
                {
                    val -= 2 - 1;// 640からscs調整
                }

                val = DownValueByRemainingStamina(val);

                // 特殊能力　勝負どころだけ強い
                if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.Pinch)
                {
                    if (GameData.IsScoringPosition)
                    {
                        val += 1;
                    }
                }
                if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.ThirdRunner)
                {
                    if (GameData.ThirdRunnerMember != null)
                    {
                        val += 3;
                    }
                }
                if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.FullCount)
                {
                    if (GameData.BallCount == 3 && GameData.StrikeCount == 2)
                    {
                        val += 10;
                    }
                }
                val += 5;

                return Math.Max(val, 1.0);
            }
        }


        /// <summary>
        /// 考慮後球速
        /// </summary>
        public double PitcherTotalConsideringStamina
        {
            get
            {
                // This averages the three pitch ratings, each already reduced for stamina by its
                // own getter.
                return (Fastball + Breakingball + Control) / 3;
            }
        }

        /// <summary>
        /// These return the raw stored abilities, and every special-ability check in this class
        /// compares against them rather than against adjusted ratings.
        /// </summary>
        public FielderAbility MemberFielderAbility
        {
            get
            {
                return GameMember.Player.FielderAbility;
            }
        }

        public PitcherAbility MemberPitcherAbility
        {
            get
            {
                return GameMember.Player.PitcherAbility;
            }
        }

        public double MeetOffsetByCut
        {
            get
            {
                // The value starts at half of Wisdom minus half a point per foul. Members with
                // CanFourBallBatting false stop there. Others gain another Wisdom/2 at 0–1 fouls,
                // lose one point per foul at 2–6 fouls, and lose two per foul beyond that. With
                // Wisdom 10: 0 fouls gives 10, 4 fouls gives -1, and 8 fouls gives -15.
                var val = this.Wisdom / 2 - 0.5 * this.GameData.FoulCountForSwing;
                if (this.GameMember.CanFourBallBatting == false)
                {
                    return val;
                }
                if (this.GameData.FoulCountForSwing <= 1)
                {
                    val += this.Wisdom / 2;
                }
                else if (this.GameData.FoulCountForSwing <= 6)
                {
                    val -= (1 * this.GameData.FoulCountForSwing);
                }
                else
                {
                    val -= (2 * this.GameData.FoulCountForSwing);
                }
                return val;
            }
        }

        /// <summary>
        /// 能力値から実行値を出す
        /// </summary>
        /// <param name="abilityValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static double GetHigherValue(double abilityValue, double maxValue)
        {
            // This is a linear scale on which an ability of 20 yields maxValue, so ability 15 with
            // max 4 gives 3. Nothing clamps the result, so abilities above 20 exceed maxValue.
            return maxValue * (abilityValue / 20);
        }

        /// <summary>
        /// 能力値から実行値を出す
        /// </summary>
        /// <param name="abilityValue"></param>
        /// <param name="maxValue">max時の最大値</param>
        /// <returns></returns>
        public static double GetHigherValueOverBaseline(double abilityValue, double maxValue)
        {
            //ハードコード許して、なんかこの値域に統一したい
            if (abilityValue < 10)
            {
                return 0;
            }
            // Only the part above 10 counts, scaled so that 20 yields maxValue. Ability 15 with
            // max 4 gives 2, and anything under 10 gives 0.
            var overValue = abilityValue - 10;
            return maxValue * (overValue / 10);
        }

        /// <summary>
        /// MAXの能力値から実行値を出す
        /// </summary>
        /// <param name="abilityValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static double GetLowerValue(double abilityValue, double maxValue)
        {
            return GetLowerValue(abilityValue, 20, maxValue);
        }

        /// <summary>
        /// MAXの能力値から実行値を出す
        /// </summary>
        /// <param name="abilityValue"></param>
        /// <param name="maxAbilityValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static double GetLowerValue(double abilityValue, double maxAbilityValue, double maxValue)
        {
            // This is an inverse scale: the full maxValue at ability 0, falling linearly to 0 at
            // maxAbilityValue, and clamped at 0 beyond it. Ability 15 of 20 with max 4 gives
            // (5/20)*4 = 1.
            var val = (maxAbilityValue - abilityValue) / maxAbilityValue;
            if (val < 0)
            {
                val = 0;
            }
            return maxValue * val;
        }

        /// <summary>
        /// MAXの能力値から実行値を出す
        /// </summary>
        /// <param name="abilityValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static double GetLowerValueOverBaseline(double abilityValue, double maxValue)
        {
            // 微妙な補正を入れる
            // ハードコード許して、なんかこの値域に統一したい
            if (abilityValue < 10)
            {
                return maxValue;
            }
            // Below 10 the result is the full maxValue. From 10 upward the 10–20 band is scaled
            // inversely, so 15 with max 4 gives GetLowerValue(5, 10, 4) = 2, and 20 or more gives
            // 0.
            return GetLowerValue(abilityValue - 10, 10, maxValue);
        }

        /// <summary>
        /// 能力値から確率で判定する
        /// </summary>
        /// <param name="abilityValue"></param>
        /// <param name="failDelta">失敗した場合は失敗の度合いを返す</param>
        /// <returns></returns>
        public bool JudgByRandom(double abilityValue, out int failDelta)
        {
            // A negative ability becomes 0, and the ability is turned into a truncated percent on
            // which 20 means 100, so 15.9 gives 79. The check succeeds when the random percent is
            // below that value. failDelta is the gap either way: ability 15 gives 75, and a roll
            // of 80 fails with failDelta 5.
            abilityValue = Math.Max(abilityValue, 0);
            var percent = (int)(abilityValue * 100 / 20.0);

            var result = RandomCreator.GetPercentValue();

            failDelta = Math.Abs(result - percent);

            if (result < percent)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static int GetRandamRoundValue(double abilityErrorValue)
        {
            // A fraction over 0.1 rounds down or up on a coin flip, so 3.5 yields 3 or 4. A
            // fraction of 0.1 or less truncates, so 3.05 yields 3.
            if (abilityErrorValue - Math.Floor(abilityErrorValue) > 0.1)
            {
                if (RandomCreator.GetBool())
                {
                    return (int)Math.Floor(abilityErrorValue);
                }
                else
                {
                    return (int)Math.Ceiling(abilityErrorValue);
                }
            }
            else
            {
                return (int)abilityErrorValue;
            }
        }

        private double DownValueByRemainingStamina(double value)
        {
            // Only members flagged IsDownValueByRemainingStamina are reduced. The stamina spent,
            // minus a truncated allowance of MaxStamina times Constants.AbilityDownStamina, is
            // taken as a fraction of MaxStamina. That fraction of the value, truncated to a whole
            // number, is then subtracted.
            if (GameMember.IsDownValueByRemainingStamina)
            {
                double percent = (GameMember.MaxStamina - GameMember.RemainingStamina - (int)(GameMember.MaxStamina * Constants.AbilityDownStamina)) / GameMember.MaxStamina;
                value -= (int)(value * percent);
            }
            return value;
        }

        private double AddAllAbilityForOffenseTeam(PracticeKind kind)
        {
            double val = 0;
            // This adds two tenths of the attacking captain's value for the given PracticeKind,
            // only when the offense power-up flag is on and a captain exists. Otherwise it returns
            // 0.
            if (GameData.IsCaptainPowerUpByOffenseTeam)
            {
                if (this.GameData.CurrentAttackTeam.CurrentCaptainMember != null)
                {
                    val += this.GameData.CurrentAttackTeam.CurrentCaptainMember.Player.GetAbilityValue(kind) * 2 / 10;
                }
            }
            return val;
        }

        private double AddAllAbilityForDefenseTeam(PracticeKind kind)
        {
            double val = 0;
            // Same rule as the offense helper, but for the defending team's flag and captain.
            if (GameData.IsCaptainPowerUpByDefenseTeam)
            {
                if (this.GameData.CurrentDefenseTeam.CurrentCaptainMember != null)
                {
                    val += this.GameData.CurrentDefenseTeam.CurrentCaptainMember.Player.GetAbilityValue(kind) * 2 / 10;
                }
            }
            return val;
        }

        private double AddBySpecialAbilityForFastAndBreakingBall(double value)
        {
            // SpecialPitcherAbility holds one value, so at most one special branch below applies.
            // The +2 while IsGearChanging is true is independent and stacks with it.
            if (GameData.IsGearChanging)
            {
                value += 2;
            }
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.GetStrikeOut)
            {
                if (GameData.StrikeCount == 2)
                {
                    value++;
                }
            }
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.Adversity)
            {
                // This Adversity needs the attacking team to be ahead from the seventh inning on,
                // the reverse of the batting Adversity check.
                if (GameData.CurrentInning >= 7 && GameData.RunScoreDeltaForAttackTeam > 0)
                {
                    value += 3;
                }
            }
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.ExtraInnings)
            {
                if (GameData.CurrentInning >= 10)
                {
                    value += 3;
                }
            }
            // LastInning checks for exactly inning 9, so extra innings get nothing from it.
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.LastInning)
            {
                if (GameData.CurrentInning == 9)
                {
                    value += 5;
                }
            }
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.FinalMatch)
            {
                if (EVManager.Instance.IsFinalGame)
                {
                    value += 2;
                }
            }
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.Rising)
            {
                // Rising scales with ThrowInning: under 12 nothing, 12–17 adds 1, 18–23 adds 2,
                // and 24 or more adds 3.
                if (GameMember.PitchingResult.ThrowInning >= 12)
                {
                    if (GameMember.PitchingResult.ThrowInning < 18)
                    {
                        value += 1;
                    }
                    else if (GameMember.PitchingResult.ThrowInning < 24)
                    {
                        value += 2;
                    }
                    else
                    {
                        value += 3;
                    }
                }
            }
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.SoulPitch)
            {
                value += 3;
            }
            // ClutchPitcher adds 2 from the seventh inning on with a runner in scoring position.
            // SoulPitch above is an unconditional +3.
            if (MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.ClutchPitcher)
            {
                if (GameData.CurrentInning >= 7 && this.GameData.IsScoringPosition)
                {
                    value += 2;
                }
            }

            return value;
        }

        private double OffsetMeetAndPower(double value)
        {
            // Only batters in the left box are affected: -1 against a left-handed pitcher and +1
            // otherwise.
            if (GameMember.Player.IsLeftBox)
            {
                if (this.GameData.CurrentPitcher.Player.IsLeftThrow)
                {
                    value -= 1;
                }
                else
                {
                    value += 1;
                }
            }
            // When a user team is in the game and UserTeamOffenseOrDefense is set, a trailing
            // batting team gets +1 from the seventh inning on, or +2 when down by two or more.
            if (this.GameData.ExistUserTeam && GameData.UserTeamOffenseOrDefense && GameData.CurrentInning >= 7 && GameData.RunScoreDeltaForAttackTeam < 0)
            {
                value += 1;
                if (GameData.RunScoreDeltaForAttackTeam <= -2)
                {
                    value += 1;
                }
            }
            if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.BadStartMember ||
                MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitterGod)
            {
                // BadStartMember and PinchHitterGod lose 10 once any at-bat, sacrifice or
                // walk/hit-by-pitch is recorded. PinchHitterGod also gains 15 as a pinch hitter,
                // so the net is +15 on the first plate appearance and +5 after that.
                if (GameMember.BatCount + GameMember.SacrificeCount + GameMember.FourBallOrDeadBallCount > 0)
                {
                    value -= 10;
                }
            }
            if (MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitterGod)
            {
                if (GameMember.IsPinchHitter)
                {
                    value += 15;
                }
            }

            return value;
        }

        private double GetDefenseAndThrowOffset()
        {
            double offset = 0;
            // Any fit type other than Fit lowers the value: MostFit by
            // Constants.DownDefenseByMostFit, and every other type by
            // Constants.DownDefenseByUnFit.
            if (GameMember.DefenseFitType != DefenseFitType.Fit)
            {
                if (GameMember.DefenseFitType == DefenseFitType.MostFit)
                {
                    offset -= Constants.DownDefenseByMostFit;
                }
                else
                {
                    offset -= Constants.DownDefenseByUnFit;
                }
            }
            // The defending team's substitution bonus is added, plus 6 when GameData marks this
            // member for the dream offset.
            offset += this.GameData.CurrentDefenseTeam.DefenseUpValueByChangeMember;

            // 640
            // 勝負強い
            if (this.GameData.IsDreamOffsetDefenseMember(this.GameMember))
            {
                offset += 6;
            }
            return offset;
        }

        private double OffsetTutorialGame(double value)
        {
            // The first inning is left untouched. Innings 2–6 use (user score delta + 3) * 5, and
            // later innings use (delta - 1) * 10. The offset is subtracted when
            // UserTeamAttackOrDefense is true and added otherwise. In inning 7 with the user down
            // by 2 the offset is -30, so subtracting it raises the value by 30.
            if (this.GameData.IsTutorialGame)
            {
                if (this.GameData.CurrentInning == 1)
                {
                    return value;
                }

                double tutorialOffset;
                if (this.GameData.CurrentInning <= 6)
                {
                    tutorialOffset = (this.GameData.RunScoreDeltaForUser + 3) * 5;
                }
                else
                {
                    tutorialOffset = (this.GameData.RunScoreDeltaForUser - 1) * 10;
                }

                value = AddValue(tutorialOffset);
            }
            return value;

            // This local function reassigns the outer method's captured value and also returns it,
            // so the assignment at the call site stores the same result.
            double AddValue(double tutorialOffset)
            {
                if (this.GameData.UserTeamAttackOrDefense)
                {
                    value = value - tutorialOffset;
                }
                else
                {
                    value = value + tutorialOffset;
                }
                return value;
            }
        }

        private double AddValueByFavoriteComic()
        {
            double val = 0;

            return val;
        }
    }
}
