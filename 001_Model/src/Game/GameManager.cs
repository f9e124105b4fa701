/*
 * Runs one baseball game as a step-by-step state machine over a shared GameData. Each ContinueGame
 * call moves GameProgressKind one step through preparation, pitching, count handling, fielding and
 * inning or game end, and the batch helpers repeat it until a pitch, a batter or the game is done.
 * A pitch is built in stages: a requested or computer-chosen ball is altered by pitcher control,
 * then the batter's eye and swing decision produce a strike, ball, miss or batted ball, and a
 * batted ball gets speed, direction, fly kind and drop time from ability-weighted random rolls.
 * Fielding is handed to a DefenseActionManager that works on the same GameData, and its events are
 * re-raised through this class's own events. Before each pitch Prepare runs automatic
 * substitutions, picks fast or normal mode and sets defensive shifts and bunt simulations, and
 * after each batter ClearBatterInfo resets the per-batter state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.Game.Data;
using Model.Game.Enum;
using Model.Event;
using Model.Event.Enum;
using Model.PlayerData.Enum;
using Common;

namespace Model.Game
{
    /// <summary>
    /// Keeps only the phase, the per-batter cheering kinds and the mid-inning member list itself;
    /// all other state lives in GameData, which the DefenseActionManager also holds, so a change
    /// made by either side is visible to the other without copying. Dispose only detaches the
    /// relayed handlers.
    /// </summary>
    public class GameManager : IDisposable
    {
        #region 実験用クラス変数

        /// <summary>
        /// Static, so it affects every instance: when true, ChangeGameMode sets HighSpeedGameMode
        /// right after the debug checks and skips every other rule, which also disables cheering
        /// messages and cut-in checks.
        /// </summary>
        public static bool AlwaysHighSpeedGameMode { get; set; } = false;

        /// <summary>
        /// Static override for ground-ball direction in GetBattedBall: any value other than Invalid
        /// replaces the rolled and ability-adjusted direction of every non-bunt grounder that was
        /// not already sent wide, and it is the only way FirstBase can be chosen there.
        /// </summary>
        public static BattingGroundDirection DebugBattingDirection = BattingGroundDirection.Invalid;


        #endregion 実験用クラス変数

        #region クラス変数

        public static bool ShowCheeringMessage { get; set; } = true;

        #endregion クラス変数

        #region プロパティ

        #region DefenseActionManager

        /// <summary>
        /// Created in the constructor over the same GameData; it runs the fielding and running play
        /// step by step and reports back through the events relayed below.
        /// </summary>
        private DefenseActionManager DefenseActionManager { get; set; }

        #endregion DefenseActionManager

        #region GameData

        /// <summary>
        /// Set once in the constructor, either to the loaded instance or to a freshly built one;
        /// every phase method reads and writes it directly.
        /// </summary>
        public GameData GameData { get; set; }

        #endregion GameData

        #region IsFinishOnePitchingBall

        /// <summary>
        ///     1投球完了したかフラグ
        /// </summary>
        public bool IsFinishOnePitchingBall => this.GameProgressKind == GameProgressKind.PitchingBall || this.GameData.IsEnd;

        #endregion IsFinishOnePitchingBall

        #region IsClearMissionsByOnePitching

        /// <summary>
        ///     1投球完了時指令クリアフラグ
        /// </summary>
        public bool IsClearMissionsByOnePitching { get; set; }

        #endregion IsClearMissionsByOnePitching

        #region NeedSettingMission

        /// <summary>
        ///     指示入力必要有無
        /// </summary>
        public bool NeedSettingMission => !this.HighSpeedGameMode && this.GameData.ExistUserTeam && !this.IsFreeMission && this.GameData.RequestedBattingMissions.Count == 0 && this.GameData.RequestedPitchingBallData == null;

        #endregion NeedSettingMission

        #region GameProgressKind

        /// <summary>
        /// Current step of the cycle Preparation → PitchingBall → AfterPitchBall → DefenseAction →
        /// EndInning → EndGame → Preparation. It starts at PitchingBall, and being back at
        /// PitchingBall is what IsFinishOnePitchingBall treats as the end of one pitch.
        /// </summary>
        public GameProgressKind GameProgressKind { get; set; }

        #endregion GameProgressKind

        #region IsFreeMission

        /// <summary>
        ///     自由に選手を選択できるか
        /// </summary>
        public bool IsFreeMission { get; set; }

        #endregion IsFreeMission

        #region HighSpeedGameMode

        /// <summary>
        /// Recomputed by ChangeGameMode in the constructor and in every Prepare. When true,
        /// cheering messages, cut-in checks and the mission-input request are skipped, the
        /// defending user team's shift is recalculated automatically, and ContinueGameByOneBatter
        /// with stopByNoHighSpeedMode keeps looping.
        /// </summary>
        public bool HighSpeedGameMode { get; set; }

        #endregion HighSpeedGameMode

        #region NormalGameModeForDebug

        /// <summary>
        /// When true, ChangeGameMode forces normal mode as one of its last rules, after the
        /// big-margin rules, so it wins over them.
        /// </summary>
        public bool NormalGameModeForDebug { get; set; }

        #endregion NormalGameModeForDebug

        #region IsTurningPoint

        /// <summary>
        /// Reset to false at the start of every ChangeGameMode and set only in normal mode when
        /// GameData reports a turning-point condition in the ninth inning or earlier.
        /// </summary>
        public bool IsTurningPoint { get; set; }

        #endregion IsTurningPoint

        #region NeedMemberSelectView

        /// <summary>
        /// Set to true by ChangeMember when the defending user team must make a change; nothing in
        /// this class sets it back to false, and while it is true ContinueGameByOneBatter stops
        /// after the current pitch.
        /// </summary>
        public bool NeedMemberSelectView { get; set; }

        #endregion NeedMemberSelectView

        #region CatchTime

        /// <summary>
        /// Read straight from the DefenseActionManager.
        /// </summary>
        public int CatchTime => this.DefenseActionManager.CatchTime;

        #endregion CatchTime

        #region CurrentInningMidwayShowMember

        /// <summary>
        /// Members who came in on offense or as relief pitchers during the current half-inning,
        /// added without duplicates by ClearBatterInfo and emptied by EndInning.
        /// </summary>
        public List<GameMember> CurrentInningMidwayShowMember { get; private set; }

        #endregion CurrentInningMidwayShowMember

        #region NeedChangingPitcher

        /// <summary>
        /// True whenever GetNewPitcher proposes someone, which includes the forced change of a
        /// limited pitcher at any count.
        /// </summary>
        public bool NeedChangingPitcher => this.GetNewPitcher() != null;

        #endregion NeedChangingPitcher

        #region GameStarted

        /// <summary>
        /// Set by the first ContinueGame call and never cleared here.
        /// </summary>
        public bool GameStarted { get; set; }

        #endregion GameStarted

        #region CheeringKindBeforePitching

        /// <summary>
        /// Chosen at most once per batter by SetCheeringBeforePitching and reset to Invalid in
        /// ClearBatterInfo.
        /// </summary>
        public CheeringKind CheeringKindBeforePitching { get; private set; }

        #endregion CheeringKindBeforePitching

        #region CheeringKindAfterPitching

        /// <summary>
        /// Only ever raised to a kind that compares greater, through SetCheeringAfterPitching;
        /// reset to Invalid in ClearBatterInfo.
        /// </summary>
        public CheeringKind CheeringKindAfterPitching { get; private set; }

        #endregion CheeringKindAfterPitching

        #region IsEndBatter

        /// <summary>
        /// Count-based end of a plate appearance: four balls, three strikes, or a hit-by-pitch.
        /// DeadBall is checked through LatestBattingResult because a hit-by-pitch adds only one
        /// ball. Batted-ball outcomes end the batter in the DefenseAction step instead.
        /// </summary>
        public bool IsEndBatter => this.GameData.BallCount >= 4 || this.GameData.StrikeCount >= 3 || this.GameData.LatestBattingResult == BattingResultKind.DeadBall;

        #endregion IsEndBatter

        #region LoadedGameData

        /// <summary>
        /// True only when the constructor received an existing GameData, in which case the team
        /// settings are not rebuilt from their defaults.
        /// </summary>
        public bool LoadedGameData { get; private set; }

        #endregion LoadedGameData

        #endregion プロパティ

        #region event

        /// <summary>
        /// Raised at the very end of Prepare, once substitutions, mode, shift, simulation and the
        /// pre-pitch cheering for the next pitch are settled.
        /// </summary>
        public event NoParameterVoidDelegate Preparated;

        /// <summary>
        /// Raised after every count change, including a foul that leaves a two-strike count
        /// unchanged.
        /// </summary>
        public event NoParameterVoidDelegate UpdatedCount;

        /// <summary>
        /// Raised in EndBatter after the batting and pitching results are recorded but before the
        /// batting order advances and the per-batter data is wiped.
        /// </summary>
        public event NoParameterVoidDelegate AfterEndBatter;

        /// <summary>
        /// Raised last in GetPitchBallResult with the final result, after steal flags, the home-run
        /// check and the cut-in flag are applied.
        /// </summary>
        public event Action<PitchingBallResult> AfterPitchAndBat;

        /// <summary>
        /// This event and the ones down to OccurHomeRun relay the same-named DefenseActionManager
        /// events one to one, so views subscribe only to GameManager.
        /// </summary>
        public event NoParameterVoidDelegate PassedDefenseTerm;

        public event NoParameterVoidDelegate AddedRunScore;

        public event NoParameterVoidDelegate ReflectedFence;

        /// <summary>
        /// Carries the isSafe value from the manager's judgment unchanged.
        /// </summary>
        public event Action<bool> JudgedSafeOrOut;

        public event NoParameterVoidDelegate FinishedDefenseAction;

        public event NoParameterVoidDelegate OccurError;

        public event NoParameterVoidDelegate OccurFoul;

        /// <summary>
        /// Carries the point the DefenseActionManager passes with its own CatchBall event.
        /// </summary>
        public event Action<MPoint> CatchBall;

        public event NoParameterVoidDelegate ThrowBall;

        public event NoParameterVoidDelegate TurnForThrow;

        public event NoParameterVoidDelegate OccurHomeRun;

        /// <summary>
        /// Raised by OccurAddAnimationInterval; this class only forwards these timing requests, and
        /// the subscriber owns the timing itself.
        /// </summary>
        public event Action<TimeSpan> AddAnimationInterval;

        public event Action<TimeSpan> SetAnimationInterval;

        /// <summary>
        /// A Func event: with several handlers the invocation returns the last handler's value, and
        /// OccurGetAnimationInterval needs at least one handler attached.
        /// </summary>
        public event Func<TimeSpan> GetAnimationInterval;

        /// <summary>
        /// Raised only when SetCheeringBeforePitching chooses a kind for the current batter.
        /// </summary>
        public event NoParameterVoidDelegate ShowCheeringBeforePitching;

        /// <summary>
        /// Raised each time CheeringKindAfterPitching moves to a higher kind, so it can fire more
        /// than once for one batter.
        /// </summary>
        public event NoParameterVoidDelegate ShowCheeringAfterPitching;

        #endregion event

        #region event実装

        /// <summary>
        /// The handlers below forward DefenseActionManager events unchanged; they are attached in
        /// the constructor and detached in Dispose, and both lists must stay in step.
        /// </summary>
        private void DefenseActionManager_ReflectedFence()
        {
            this.ReflectedFence?.Invoke();
        }

        private void DefenseActionManager_JudgedSafeOrOut(bool isSafe)
        {
            this.JudgedSafeOrOut?.Invoke(isSafe);
        }

        private void DefenseActionManager_AddedRunScore()
        {
            this.AddedRunScore?.Invoke();
        }

        private void DefenseActionManager_PassedDefenseTerm()
        {
            this.PassedDefenseTerm?.Invoke();
        }

        private void DefenseActionManager_OccurError()
        {
            this.OccurError?.Invoke();
        }

        private void DefenseActionManager_OccurFoul()
        {
            this.OccurFoul?.Invoke();
        }

        private void DefenseActionManager_CatchBall(MPoint beforeDefensePoint)
        {
            this.CatchBall?.Invoke(beforeDefensePoint);
        }

        private void DefenseActionManager_ThrowBall()
        {
            this.ThrowBall?.Invoke();
        }

        private void DefenseActionManagerOnTurnForThrow()
        {
            this.TurnForThrow?.Invoke();
        }

        private void DefenseActionManager_OccurHomeRun()
        {
            this.OccurHomeRun?.Invoke();
        }

        /// <summary>
        /// Unlike the plain relays, the kind goes through SetCheeringAfterPitching, so it is
        /// dropped in high-speed mode, before the seventh inning, or when a kind of equal or higher
        /// order is already set.
        /// </summary>
        private void DefenseActionManager_ShowCheeringMessage(CheeringKind cheeringKind)
        {
            this.SetCheeringAfterPitching(cheeringKind);
        }

        #endregion event実装

        #region コンストラクタ、デストラクタ、インスタンス化メソッド

        /// <summary>
        ///     新しい試合を表すGameManagerインスタンス化
        /// </summary>
        public GameManager(TeamSetting topTeamSetting, TeamSetting bottomTeamSetting, bool userTeamTopOrBottom, bool existUserTeam = true, GameData gameData = null)
        {
            // Allocated before anything else because ClearBatterInfo and EndInning read and write
            // it.
            this.CurrentInningMidwayShowMember = new List<GameMember>();
            // A supplied GameData resumes a stored game as it is; otherwise both team settings
            // build their current members from defaults before a new GameData is made from them.
            if (gameData != null)
            {
                this.GameData = gameData;
                this.LoadedGameData = true;
            }
            else
            {
                topTeamSetting.CreateCurrentMembersFromDefault();
                bottomTeamSetting.CreateCurrentMembersFromDefault();
                this.GameData = new GameData(topTeamSetting, bottomTeamSetting, userTeamTopOrBottom, existUserTeam);
            }

            // The manager gets the same GameData, so fielding results land in the state this class
            // reads on its next step.
            this.DefenseActionManager = new DefenseActionManager(this.GameData);
            this.DefenseActionManager.PassedDefenseTerm += this.DefenseActionManager_PassedDefenseTerm;
            this.DefenseActionManager.AddedRunScore += this.DefenseActionManager_AddedRunScore;
            this.DefenseActionManager.ReflectedFence += this.DefenseActionManager_ReflectedFence;
            this.DefenseActionManager.JudgedSafeOrOut += this.DefenseActionManager_JudgedSafeOrOut;
            this.DefenseActionManager.OccurError += this.DefenseActionManager_OccurError;
            this.DefenseActionManager.OccurFoul += this.DefenseActionManager_OccurFoul;
            this.DefenseActionManager.CatchBall += this.DefenseActionManager_CatchBall;
            this.DefenseActionManager.ThrowBall += this.DefenseActionManager_ThrowBall;
            this.DefenseActionManager.TurnForThrow += this.DefenseActionManagerOnTurnForThrow;
            this.DefenseActionManager.OccurHomeRun += this.DefenseActionManager_OccurHomeRun;
            this.DefenseActionManager.ShowCheeringMessage += this.DefenseActionManager_ShowCheeringMessage;

            // Starting at PitchingBall means the first ContinueGame call throws a pitch without
            // running Prepare; the next two calls do the shift, bunt simulation and mode choice
            // that Prepare would otherwise make, but no automatic substitutions happen before the
            // first pitch.
            this.GameProgressKind = GameProgressKind.PitchingBall;
            // Uses the default forcedUpdate of true, so the shift is computed even when the user
            // team is defending.
            this.UpdateDefenseShift();
            this.ChangeGameMode();
        }

        public void Dispose()
        {
            // Detaches exactly the handlers attached in the constructor; the manager and GameData
            // are left untouched.
            if (this.DefenseActionManager != null)
            {
                this.DefenseActionManager.PassedDefenseTerm -= this.DefenseActionManager_PassedDefenseTerm;
                this.DefenseActionManager.AddedRunScore -= this.DefenseActionManager_AddedRunScore;
                this.DefenseActionManager.ReflectedFence -= this.DefenseActionManager_ReflectedFence;
                this.DefenseActionManager.JudgedSafeOrOut -= this.DefenseActionManager_JudgedSafeOrOut;
                this.DefenseActionManager.OccurError -= this.DefenseActionManager_OccurError;
                this.DefenseActionManager.OccurFoul -= this.DefenseActionManager_OccurFoul;
                this.DefenseActionManager.CatchBall -= this.DefenseActionManager_CatchBall;
                this.DefenseActionManager.ThrowBall -= this.DefenseActionManager_ThrowBall;
                this.DefenseActionManager.TurnForThrow -= this.DefenseActionManagerOnTurnForThrow;
                this.DefenseActionManager.OccurHomeRun -= this.DefenseActionManager_OccurHomeRun;
                this.DefenseActionManager.ShowCheeringMessage -= this.DefenseActionManager_ShowCheeringMessage;
            }
        }

        #endregion コンストラクタ、デストラクタ、インスタンス化メソッド

        #region メソッド

        /// <summary>
        ///     ゲームを次の段階まで進める
        ///     守備や打撃や試合状態更新やイベント発火が行われる
        /// </summary>
        public void ContinueGame()
        {
            // Becomes true on the first call, even if the game was loaded already finished.
            if (!this.GameStarted)
            {
                this.GameStarted = true;
            }

            // After the game ends every call returns here, so the phase stays where it was and no
            // further events fire.
            if (this.GameData.IsEnd)
            {
                return;
            }

            // Each call performs one step and sets the next phase; only DefenseAction can repeat,
            // staying in place until the DefenseActionManager reports that the play is over.
            switch (this.GameProgressKind)
            {
                // Substitutions, mode, shift and simulation for the coming pitch.
                case GameProgressKind.Preparation:
                    this.Prepare();
                    this.GameProgressKind = GameProgressKind.PitchingBall;
                    break;
                // Builds the pitch and its immediate result; non-batted pitches update the count
                // here.
                case GameProgressKind.PitchingBall:
                    this.GetPitchBallResult();
                    this.GameProgressKind = GameProgressKind.AfterPitchBall;
                    break;
                case GameProgressKind.AfterPitchBall:
                    // Count-based endings (walk, strikeout, hit-by-pitch) are closed here; batted
                    // balls are closed in the next step once fielding is over.
                    if (this.IsEndBatter)
                    {
                        this.EndBatter();
                    }

                    this.GameProgressKind = GameProgressKind.DefenseAction;
                    break;
                case GameProgressKind.DefenseAction:
                    // Fielding runs for a batted ball, a passed ball, or any runner stealing;
                    // otherwise the step does nothing but move to EndInning.
                    if (this.GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall || this.GameData.LatestPitchingBallResult.BattedBall.IsPassBall || this.GameData.LatestPitchingBallResult.AnyRunnerSteal)
                    {
                        // True only for a pure steal play: the pitch was not put in play and was
                        // not a passed ball, yet a runner went.
                        var hasBattingSteal = this.GameData.LatestPitchingBallResult.PitchingBallResultKind != PitchingBallResultKind.BattingBall && !this.GameData.LatestPitchingBallResult.BattedBall.IsPassBall && this.GameData.LatestPitchingBallResult.AnyRunnerSteal;
                        // Advances the play by one unit and returns true when it is complete; on
                        // false the phase stays DefenseAction and the next call carries on with
                        // the same play.
                        var defenseActionEnd = this.DefenseActionManager.ContinueDefenseAction(hasBattingSteal);
                        if (defenseActionEnd)
                        {
                            if (this.GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall)
                            {
                                // Foul handling: a bunt foul with two strikes is a strikeout,
                                // since ThreeBuntFail adds the third strike and the out, and any
                                // other foul goes to UpdateCountByFoul, which adds a strike only
                                // below two.
                                if (this.DefenseActionManager.IsFoul)
                                {
                                    if (this.GameData.CurrentBattingBunt && this.GameData.StrikeCount == 2)
                                    {
                                        this.UpdateCount(PitchingBallResultKind.ThreeBuntFail);
                                        this.EndBatter();
                                    }
                                    else
                                    {
                                        this.UpdateCountByFoul();
                                    }
                                }
                                else
                                {
                                    // Fair ball: the manager writes the batting result first, then
                                    // EndBatter records it and moves on to the next batter.
                                    this.DefenseActionManager.UpdateBattingResult();
                                    this.EndBatter();
                                }
                            }
                            else
                            {
                                // Non-batted play (steal or passed ball): if a user team exists
                                // and a runner changed, missions are marked to be cleared at the
                                // next Prepare.
                                if (this.GameData.ExistUserTeam && this.DefenseActionManager.HasChangeForRunner)
                                {
                                    this.IsClearMissionsByOnePitching = true;
                                }

                                // Steal outcomes are applied and the runners refreshed, and
                                // NeedSimulation makes the next Prepare rerun the bunt checks for
                                // the new base state.
                                this.DefenseActionManager.ApplyStealResult();
                                this.DefenseActionManager.UpdateAllRunnerMember();
                                this.GameData.NeedSimulation = true;
                                // If the running play made the third out, the pitcher is credited
                                // and the per-batter state cleared without EndBatter, so the
                                // batting order does not advance and the same batter comes up
                                // again when the team next bats.
                                if (this.IsEndInning())
                                {
                                    this.GameData.AddPitchingResult();
                                    this.ClearBatterInfo();
                                }
                            }
                            // Raised once per finished fielding play, before the inning and game
                            // checks run.
                            this.FinishedDefenseAction?.Invoke();
                            this.GameProgressKind = GameProgressKind.EndInning;
                        }
                    }
                    else
                    {
                        this.GameProgressKind = GameProgressKind.EndInning;
                    }
                    break;
                case GameProgressKind.EndInning:
                    // The game-end test runs first and covers the three-out cases itself, so when
                    // the game ends EndInning is not called and bases and outs are left as they
                    // were.
                    if (this.IsEndGame())
                    {
                        this.EndGame();
                    }
                    else if (this.IsEndInning())
                    {
                        this.EndInning();
                    }
                    // EndGame is only a pass-through step back to Preparation.
                    this.GameProgressKind = GameProgressKind.EndGame;
                    break;
                case GameProgressKind.EndGame:
                    this.GameProgressKind = GameProgressKind.Preparation;
                    break;
                default:
                    // Any phase value outside the cycle, which can only come from the public
                    // setter, is rejected.
                    throw new Exception("Invalid GameProgressKind");
            }
        }

        /// <summary>
        ///     1投ボールまでゲームを進める
        /// </summary>
        public void ContinueGameByOnePitchingBall()
        {
            // Do-while, so a call made while already at PitchingBall still throws one pitch, then
            // steps through AfterPitchBall, every DefenseAction unit, EndInning, EndGame and
            // Preparation until the cycle is back at PitchingBall; it also stops as soon as
            // GameData.IsEnd is true.
            do
            {
                this.ContinueGame();
            } while (!this.IsFinishOnePitchingBall);
        }

        /// <summary>
        ///     1打者終了までゲームを進める
        ///     打者終了後の打者交代、守備交代、代走代打交代指示が必要な時点まで進める
        /// </summary>
        public void ContinueGameByOneBatter(bool stopByNoHighSpeedMode)
        {
            // The half-inning and batting order are captured so the loop can tell when this
            // batter's turn is over: EndBatter moves the order (for example 4 to 5, or 9 back to
            // 1) and EndInning flips the half, and either change ends the loop at the next pitch
            // boundary.
            var aboutIsTop = this.GameData.IsCurrentInningTop;
            var battingOrder = this.GameData.CurrentBattingOrder;
            do
            {
                this.ContinueGameByOnePitchingBall();
                // With stopByNoHighSpeedMode, any pitch after which the game is in normal mode
                // ends the loop early so the view can show it.
                if (stopByNoHighSpeedMode && !this.HighSpeedGameMode)
                {
                    break;
                }
            } while (!this.NeedMemberSelectView && aboutIsTop == this.GameData.IsCurrentInningTop && battingOrder == this.GameData.CurrentBattingOrder && !this.GameData.IsEnd);
        }

        /// <summary>
        ///     守備シフト更新＆シミュレーション結果更新
        /// </summary>
        public void UpdateDefenseShift(bool forcedUpdate = true)
        {
            // Public entry point; with the default true it overrides the rule that leaves the
            // defending user team's shift alone, then refreshes the bunt simulation flags.
            this.UpdateDefenseShiftInternal(forcedUpdate);
            this.SetSimulationResult();
        }

        /// <summary>
        ///     外野手の動き始めるタイミングがきたかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsMotionStartingTimeForOutFielder()
        {
            return this.DefenseActionManager.IsMotionStartingTimeForOutFielder();
        }

        public int GetRemainingPrepareTime()
        {
            return this.DefenseActionManager.GetRemainingPrepareTime();
        }

        /// <summary>
        ///     球種コース指定
        /// </summary>
        public void SetRequestPitchingBallData(bool fastBall, PitchingCourse course)
        {
            // Held until the next GetActualBall, which takes it and clears it, so one request
            // covers one pitch; while it is set NeedSettingMission is false.
            this.GameData.RequestedPitchingBallData = new PitchingBallData { IsFastBall = fastBall, PitchingCourse = course };
        }

        /// <summary>
        ///     打撃指示追加
        /// </summary>
        public void AddRequestedBattingMissions(BattingMissionKind missionKind)
        {
            // Missions accumulate until ClearMissions; any entry makes NeedSettingMission false.
            this.GameData.RequestedBattingMissions.Add(new BattingMission(missionKind));
        }

        /// <summary>
        ///     指示解除
        /// </summary>
        public void ClearMissions()
        {
            // Also called from ClearBatterInfo for every new batter and from Prepare when a
            // runner-changing play set IsClearMissionsByOnePitching.
            this.IsClearMissionsByOnePitching = false;
            this.IsFreeMission = false;

            this.GameData.RequestedBattingMissions.Clear();
            this.GameData.RequestedPitchingBallData = null;
        }

        /// <summary>
        ///     ギアチェンジ
        /// </summary>
        public void SetGearChange()
        {
            // Once per batter: ClearBatterInfo resets the flag, so GearChangeUsedCount grows by at
            // most one per batter, and the flag is passed to BurnUpStaminaByPitch on each later
            // pitch to that batter.
            if (this.GameData.IsGearChanging)
                return;

            this.GameData.IsGearChanging = true;
            this.GameData.CurrentPitcher.GearChangeUsedCount++;
        }

        /// <summary>
        ///     応援団キャプテンパワーアップ(攻撃時)
        /// </summary>
        public void SetCaptainPowerUpForOffenseTeam()
        {
            // The per-batter flag blocks repeats until ClearBatterInfo, while the per-team Use
            // flag is never reset here. In a top half the top team bats, so the top team's flag is
            // set.
            if (this.GameData.IsCaptainPowerUpByOffenseTeam)
                return;

            this.GameData.IsCaptainPowerUpByOffenseTeam = true;

            if (this.GameData.IsCurrentInningTop)
                this.GameData.UseCaptainPowerUpByTopTeam = true;
            else this.GameData.UseCaptainPowerUpByBottomTeam = true;
        }

        /// <summary>
        ///     応援団キャプテンパワーアップ(守備時)
        /// </summary>
        public void SetCaptainPowerUpForDefenseTeam()
        {
            // Mirror of the offense version: in a top half the bottom team is fielding, so its
            // flag is the one set.
            if (this.GameData.IsCaptainPowerUpByDefenseTeam)
                return;

            this.GameData.IsCaptainPowerUpByDefenseTeam = true;

            if (this.GameData.IsCurrentInningTop)
                this.GameData.UseCaptainPowerUpByBottomTeam = true;
            else this.GameData.UseCaptainPowerUpByTopTeam = true;
        }

        /// <summary>
        /// Raisers used by outside code to reach the animation handlers; with no handler attached
        /// these two do nothing.
        /// </summary>
        public void OccurAddAnimationInterval(TimeSpan timeSpan)
        {
            this.AddAnimationInterval?.Invoke(timeSpan);
        }
        public void OccurSetAnimationInterval(TimeSpan timeSpan)
        {
            this.SetAnimationInterval?.Invoke(timeSpan);
        }
        public TimeSpan OccurGetAnimationInterval()
        {
            // With no handler the null-conditional yields null and .Value throws
            // InvalidOperationException, so a subscriber must be attached before this is called.
            return (this.GetAnimationInterval?.Invoke()).Value;
        }

        #region UpdateCount

        /// <summary>
        ///     Count更新
        ///     投球結果に応じて適切に処理を行う
        /// </summary>
        private void UpdateCount(PitchingBallResultKind kind)
        {
            // ThreeBuntFail shares the strike path, which is how a two-strike bunt foul becomes
            // the third strike.
            switch (kind)
            {
                case PitchingBallResultKind.SwingMiss:
                case PitchingBallResultKind.NoSwingStrike:
                case PitchingBallResultKind.ThreeBuntFail:
                    this.GameData.StrikeCount++;
                    // The third strike records the out, the StrikeOut result and a possible
                    // cheering message here; EndBatter is run afterward by the caller or the
                    // AfterPitchBall step.
                    if (this.GameData.StrikeCount >= 3)
                    {
                        this.GameData.AddOutCount();
                        this.GameData.LatestBattingResult = BattingResultKind.StrikeOut;
                        this.SetCheeringAfterPitchingByStrikeOut();
                    }
                    break;
                case PitchingBallResultKind.Ball:
                    // Example: at three balls the fourth ball forces the runners along and sets
                    // FourBall; below four only the count changes.
                    this.GameData.BallCount++;
                    if (this.GameData.BallCount >= 4)
                    {
                        this.PassByFourBallOrDeadBall();
                        this.GameData.LatestBattingResult = BattingResultKind.FourBall;
                    }
                    break;
                case PitchingBallResultKind.DeadBall:
                    // A hit-by-pitch adds one ball, so BallCount can be below four when the batter
                    // is done, forces runners along, and sets DeadBall, which IsEndBatter checks.
                    this.GameData.BallCount++;
                    this.PassByFourBallOrDeadBall();
                    this.GameData.LatestBattingResult = BattingResultKind.DeadBall;
                    break;
                case PitchingBallResultKind.BattingBall:
                    // Batted balls never reach this method; callers send them to fielding or to
                    // UpdateCountByFoul.
                    throw new Exception("PitchingBallResultKind.BattingBallはここに来ない");
                default:
                    throw new Exception("不明な投球結果種別");
            }
            // Raised after the count and any forced advance are applied.
            this.UpdatedCount?.Invoke();
        }

        /// <summary>
        ///     ファールによるカウント更新
        /// </summary>
        private void UpdateCountByFoul()
        {
            // A foul never produces the third strike here; at two strikes the count stays at two.
            // Two-strike bunt fouls are handled before this call.
            if (this.GameData.StrikeCount < 2)
            {
                this.GameData.StrikeCount++;
            }
            this.UpdatedCount?.Invoke();
        }

        #endregion UpdateCount

        /// <summary>
        ///     四球、デッドボール等による押し出し進塁
        /// </summary>
        private void PassByFourBallOrDeadBall()
        {
            // Forced advance only: with the bases loaded the runner on third scores; a runner on
            // second moves only if first is also occupied; a runner on first always moves to
            // second; the batter always takes first. Example with runners on first and third:
            // third stays, first goes to second, batter to first.
            if (this.GameData.ThirdRunnerMember != null && this.GameData.SecondRunnerMember != null && this.GameData.FirstRunnerMember != null)
            {
                var cheeringKind = CheeringKind.Invalid;
                // The cheering kind is chosen before AddRunScore, so the delta is the score before
                // this run: -1 from the ninth inning on means this run evens the gap, 0 means it
                // breaks a tie.
                if (this.GameData.RunScoreDeltaForAttackTeam == -1 && this.GameData.CurrentInning >= 9)
                {
                    // These branches are for the user side defending, which gets the losing-run
                    // messages; any other case uses the attacking-side messages.
                    if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
                    {
                        cheeringKind = CheeringKind.LoseRunScoreWhenLastInning;
                    }
                    else
                    {
                        cheeringKind = CheeringKind.OutAndRun;
                    }
                }
                else if (this.GameData.RunScoreDeltaForAttackTeam == 0 && this.GameData.CurrentInning >= 9)
                {
                    if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
                    {
                        // In the tied late case IsGoodByInning switches the defending user's
                        // message to Clear.
                        if (this.GameData.IsGoodByInning)
                        {
                            cheeringKind = CheeringKind.Clear;
                        }
                        else
                        {
                            cheeringKind = CheeringKind.LoseRunScoreWhenLastInning;
                        }
                    }
                    else
                    {
                        cheeringKind = CheeringKind.OutAndRunWhenWinningPoint;
                    }
                }
                else
                {
                    if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
                    {
                        cheeringKind = CheeringKind.LoseRunScore;
                    }
                    else
                    {
                        cheeringKind = CheeringKind.OutAndRun;
                    }
                }
                // Filtered by mode, inning and priority inside SetCheeringAfterPitching.
                this.SetCheeringAfterPitching(cheeringKind);
                this.GameData.AddRunScore(this.GameData.ThirdRunnerMember);
            }
            // Order matters: third is vacated first, then second and first shift up, then the
            // batter takes first, so no runner is overwritten before being moved.
            if (this.GameData.SecondRunnerMember != null && this.GameData.FirstRunnerMember != null)
            {
                this.GameData.SetRunnerMember(BaseKind.ThirdBase, this.GameData.SecondRunnerMember);
            }
            if (this.GameData.FirstRunnerMember != null)
            {
                this.GameData.SetRunnerMember(BaseKind.SecondBase, this.GameData.FirstRunnerMember);
            }
            this.GameData.SetRunnerMember(BaseKind.FirstBase, this.GameData.CurrentBatter);
        }

        /// <summary>
        ///     振り逃げ判定
        ///     デッドボール時は呼び出されてはいけない
        /// </summary>
        private void JudgePassBall(PitchingBallData actualBall, PitchingBallResult result)
        {
            // Validation runs never produce passed balls.
            if (Constants.IsDebugValidationMode)
            {
                return;
            }
            // Called after UpdateCount, so a pitch that just completed a strikeout or walk is seen
            // here with StrikeCount 3 or BallCount 4 and skipped; with nobody on base there is
            // nothing to advance.
            if (this.GameData.StrikeCount == 3 || this.GameData.BallCount == 4 || result.PitchingBallResultKind == PitchingBallResultKind.DeadBall || this.GameData.AllRunnerMembers.Count == 0)
            {
                return;
            }
            // Only pitches outside these three courses can get past the catcher.
            if (actualBall.PitchingCourse == PitchingCourse.PitchOut || actualBall.PitchingCourse == PitchingCourse.Center || actualBall.PitchingCourse == PitchingCourse.Sweet)
            {
                return;
            }

            // Example: a catcher Defense of 50 starts at 18 + 50 / 10 = 23 before the course
            // reduction; WildPitchBall takes off twice as much of the same GetLowerValue term as
            // NormalBall.
            var catcherAbility = this.GameData.GetDefenseMemberAbility(DefensePosition.Catcher);
            var catchSuccessPercent = (18.0 + (catcherAbility.Defense / 10.0));
            if (actualBall.PitchingCourse == PitchingCourse.NormalBall)
            {
                catchSuccessPercent -= GameMemberAbility.GetLowerValue(catcherAbility.Defense, 20.0) / 8.0;
            }
            else if (actualBall.PitchingCourse == PitchingCourse.WildPitchBall)
            {
                catchSuccessPercent -= GameMemberAbility.GetLowerValue(catcherAbility.Defense, 20.0) / 4.0;
            }
            int missCatchModifyValue;
            // The catcher's ability check decides; a failed check is the passed ball.
            var passBallOccur = !catcherAbility.JudgByRandom(catchSuccessPercent, out missCatchModifyValue);
            if (passBallOccur)
            {
                // The passed ball is represented as a batted ball with SideDirection between -190
                // and -170, far outside the ±45 fair range, and a speed of 12 to 20 times 0.013,
                // about 0.16 to 0.26, which the DefenseActionManager then plays out.
                result.BattedBall = new BattedBall();
                result.BattedBall.IsPassBall = true;
                result.BattedBall.SideDirection = RandomCreator.GetRandomValue(-190, -170);
                var power = RandomCreator.GetRandomValue(12, 20);
                result.BattedBall.Speed = power * 0.013;
                // Charged to the current pitcher.
                this.GameData.AddWildPitch(this.GameData.CurrentPitcherAbirity.GameMember);
            }
        }

        /// <summary>
        ///     打者終了時更新
        /// </summary>
        private void EndBatter()
        {
            // Results are recorded and the event raised while LatestBattingResult and the count
            // still describe this batter; ClearBatterInfo wipes them at the end.
            this.GameData.AddBattingResult();
            this.GameData.AddPitchingResult();
            this.GameData.UpdateTweetMessage();
            this.AfterEndBatter?.Invoke();

            // Only the batting team's order advances, wrapping after 9: 9 + 1 becomes 1.
            if (this.GameData.IsCurrentInningTop)
            {
                this.GameData.CurrentTopTeamBattingOrder++;
                if (this.GameData.CurrentTopTeamBattingOrder > 9)
                    this.GameData.CurrentTopTeamBattingOrder = 1;
            }
            else
            {
                this.GameData.CurrentBottomTeamBattingOrder++;
                if (this.GameData.CurrentBottomTeamBattingOrder > 9)
                    this.GameData.CurrentBottomTeamBattingOrder = 1;
            }

            this.ClearBatterInfo();
        }

        /// <summary>
        ///     次の打者用のゲーム情報クリア
        /// </summary>
        public void ClearBatterInfo()
        {
            // Public, and also used after a third out on a running play; it resets everything tied
            // to one plate appearance.
            this.GameData.BallCount = 0;
            this.GameData.StrikeCount = 0;

            // Must read LatestBattingResult before the next line resets it; in the other order the
            // hit flag would always come from Invalid.
            this.GameData.IsHitAtLatestBatter = this.GameData.LatestBattingResult.IsHit();
            this.GameData.LatestBattingResult = BattingResultKind.Invalid;
            this.GameData.LatestRibby = 0;
            this.GameData.LatestSacrificeBatting = false;
            this.GameData.LatestAddScore = 0;
            this.GameData.OutFielderDrawIn = false;
            this.GameData.InFielderDrawIn = false;
            this.GameData.BuntShift = false;

            // Missions never carry over to the next batter.
            this.ClearMissions();

            this.GameData.ContinueingSameBallCount = 0;
            this.GameData.CurrentFastBallCount = 0;
            this.GameData.CurrentBrakingBallCount = 0;
            this.GameData.ThrowBallCountForCurretBatter = 0;

            // Pinch hitters and runners still in the lineup, and a relief pitcher, are each added
            // once to the mid-inning display list.
            foreach (var i in this.GameData.CurrentAttackTeam.CurrentPlayingMembers.Where(m => m.ChangedOffense))
            {
                if (!this.CurrentInningMidwayShowMember.Contains(i))
                {
                    this.CurrentInningMidwayShowMember.Add(i);
                }
            }

            if (this.GameData.CurrentPitcher.IsRelief)
            {
                if (!this.CurrentInningMidwayShowMember.Contains(this.GameData.CurrentPitcher))
                {
                    this.CurrentInningMidwayShowMember.Add(this.GameData.CurrentPitcher);
                }
            }

            // Gear change and captain power-ups last one batter; bunt simulation results are
            // discarded, and NeedSimulation makes the next Prepare compute them again.
            this.GameData.IsGearChanging = false;
            this.GameData.IsCaptainPowerUpByOffenseTeam = false;
            this.GameData.IsCaptainPowerUpByDefenseTeam = false;
            this.GameData.UnableBuntBySimulation = false;
            this.GameData.UnableSqueezeBySimulation = false;
            this.GameData.UnableSafetyBuntBySimulation = false;
            this.GameData.NeedSimulation = true;
            this.CheeringKindBeforePitching = CheeringKind.Invalid;
            this.CheeringKindAfterPitching = CheeringKind.Invalid;
        }

        /// <summary>
        ///     回終了判定
        /// </summary>
        private bool IsEndInning()
        {
            // True only when OutCount is exactly 3.
            return this.GameData.OutCount == 3;
        }

        /// <summary>
        ///     回終了時更新
        /// </summary>
        private void EndInning()
        {
            // Bases and outs are reset and the fielding side's ChangedDefense flags cleared before
            // the half flips.
            this.GameData.ClearRnners();
            this.GameData.OutCount = 0;

            foreach (var member in this.GameData.CurrentDefenseTeam.AllCurrentGameMembers)
            {
                member.ChangedDefense = false;
            }

            // The end of a bottom half moves to the top of the next inning, for example bottom of
            // 3 to top of 4.
            if (this.GameData.IsCurrentInningTop)
            {
                this.GameData.IsCurrentInningTop = false;
            }
            else
            {
                this.GameData.IsCurrentInningTop = true;
                this.GameData.CurrentInning++;
            }

            this.GameData.IsHitAtLatestBatter = false;
            // The mid-inning list is emptied once per half-inning.
            this.CurrentInningMidwayShowMember.Clear();
        }

        /// <summary>
        ///     終了判定
        /// </summary>
        private bool IsEndGame()
        {
            // The DefenseActionManager's own end condition is checked first and can end the game
            // without three outs.
            if (this.DefenseActionManager.IsEndGame())
            {
                return true;
            }

            if (this.GameData.OutCount == 3)
            {
                // Called game: before the last inning, after a bottom half, a gap of at least
                // CalledGameRun ends it.
                if (this.GameData.CurrentInning < Constants.LastInning && !this.GameData.IsCurrentInningTop && Math.Abs(this.GameData.TopTeamRunScore - this.GameData.BottomTeamRunScore) >= Constants.CalledGameRun)
                {
                    return true;
                }
                // After the top of the last inning, a bottom team already ahead does not bat.
                if (this.GameData.CurrentInning == Constants.LastInning && this.GameData.IsCurrentInningTop && this.GameData.TopTeamRunScore < this.GameData.BottomTeamRunScore)
                {
                    return true;
                }
                // From the last inning on, a finished bottom half with unequal scores ends the
                // game.
                if (this.GameData.CurrentInning >= Constants.LastInning && !this.GameData.IsCurrentInningTop && this.GameData.TopTeamRunScore != this.GameData.BottomTeamRunScore)
                {
                    return true;
                }
                // The final extra inning ends after its bottom half even on a tie.
                if (this.GameData.CurrentInning == Constants.ExtensionLastInning && !this.GameData.IsCurrentInningTop)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     終了時更新
        /// </summary>
        private void EndGame()
        {
            // Guard, so the body runs once per game.
            if (this.GameData.IsEnd)
            {
                return;
            }

            this.GameData.IsEnd = true;
            // The tweet message is kept only when a user team exists and is ahead.
            if (!this.GameData.ExistUserTeam || this.GameData.RunScoreDeltaForUser <= 0)
            {
                this.GameData.TweetMessage = string.Empty;
            }

            // Carries remaining stamina into the team defaults for both sides.
            this.ReflectGameMemberStamina(this.GameData.TopTeamSetting);
            this.ReflectGameMemberStamina(this.GameData.BottomTeamSetting);
        }

        /// <summary>
        ///     配球前応援メッセージ状態更新
        /// </summary>
        private void SetCheeringBeforePitching()
        {
            // Nothing happens in high-speed mode or before the seventh inning.
            if (!this.MeetCheeringCondition())
                return;

            // Only the first kind chosen for a batter sticks until ClearBatterInfo resets it.
            if (this.CheeringKindBeforePitching != CheeringKind.Invalid)
                return;

            CheeringKind cheeringKind;
            // Priority is turning point, then a runner in scoring position, then a deficit; the
            // defending user gets pitching-side kinds and every other case batting-side kinds.
            if (this.GameData.IsTurningPointCondition)
            {
                if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
                {
                    cheeringKind = CheeringKind.TurningPointPitching;
                }
                else
                {
                    cheeringKind = CheeringKind.TurningPointBatting;
                }
            }
            else if (this.GameData.IsScoringPosition)
            {
                if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
                {
                    cheeringKind = CheeringKind.ScoringPositionPitching;
                }
                else
                {
                    cheeringKind = CheeringKind.ScoringPositionBatting;
                }
            }
            else if (this.GameData.RunScoreDeltaForAttackTeam < 0)
            {
                // A deficit only produces a message for the batting side from the ninth inning on,
                // and never while the user team is defending.
                if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
                {
                    return;
                }
                else if (this.GameData.CurrentInning >= 9)
                {
                    cheeringKind = CheeringKind.AdversityBatting;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            this.CheeringKindBeforePitching = cheeringKind;
            this.ShowCheeringBeforePitching?.Invoke();
        }

        /// <summary>
        ///     配球後応援メッセージ状態更新
        /// </summary>
        private void SetCheeringAfterPitching(CheeringKind cheeringKind)
        {
            if (!this.MeetCheeringCondition())
                return;


            // Uses CheeringKind's declared order as priority: an equal or lower kind is ignored,
            // so the strongest message for the batter wins and the event fires only on an upgrade.
            if (this.CheeringKindAfterPitching >= cheeringKind)
                return;

            this.CheeringKindAfterPitching = cheeringKind;
            this.ShowCheeringAfterPitching?.Invoke();
        }

        /// <summary>
        ///     応援メッセージ表示条件
        /// </summary>
        private bool MeetCheeringCondition()
        {
            // Shared gate for both cheering kinds: normal mode and the seventh inning or later.
            return !this.HighSpeedGameMode && this.GameData.CurrentInning >= 7;
        }

        /// <summary>
        ///     投球後応援メッセージ状態更新（三振時）
        /// </summary>
        /// <returns></returns>
        private void SetCheeringAfterPitchingByStrikeOut()
        {
            // Only when a user team exists and is defending.
            if ((this.GameData.ExistUserTeam && this.GameData.UserTeamOffenseOrDefense) || !this.GameData.ExistUserTeam)
            {
                return;
            }

            CheeringKind cheeringKind;
            // Both branches give ChangeByPitcher, so the result is that message whenever the
            // strikeout makes the third out with a runner in scoring position; otherwise nothing
            // is set.
            if (this.GameData.OutCount == 3 && this.GameData.CurrentInning >= 7 && this.GameData.RunScoreDeltaForAttackTeam <= 0 && this.GameData.IsScoringPosition &&
                this.GameData.RunScoreDeltaForAttackTeam + this.GameData.ScoringPositionRunnerCount >= 0)
            {
                cheeringKind = CheeringKind.ChangeByPitcher;
            }
            else if (this.GameData.OutCount == 3 && this.GameData.IsScoringPosition)
            {
                // 交代だ！
                cheeringKind = CheeringKind.ChangeByPitcher;
            }
            else
            {
                return;
            }

            this.SetCheeringAfterPitching(cheeringKind);
        }

        private static bool JudgByRandom(double percent)
        {
            // True when the random percent value falls below percent, so a larger percent succeeds
            // more often.
            return RandomCreator.GetPercentValue() < percent;
        }

        /// <summary>
        ///     値をランダムな倍率で補正
        /// </summary>
        private double GetVallueByRandomOffset(double value)
        {
            // Bands of the random percent: under 10 gives 0, 10 to 30 ×0.25, 30 to 50 ×0.5, 50 to
            // 70 ×1, 70 to 80 ×1.5, 80 to 90 ×2, 90 and above ×3. Example: Power 40 with a roll of
            // 75 becomes 60.
            var percent = RandomCreator.GetPercentValue();
            if (percent < 10)
            {
                value = 0;
            }
            else if (percent < 30)
            {
                value *= 0.25;
            }
            else if (percent < 50)
            {
                value *= 0.5;
            }
            else if (percent < 70)
            {
                value *= 1.0;
            }
            else if (percent < 80)
            {
                value *= 1.5;
            }
            else if (percent < 90)
            {
                value *= 2.0;
            }
            else
            {
                value *= 3.0;
            }
            return value;
        }

        #region ReflectGameMemberStamina

        /// <summary>
        ///     GameMemberのスタミナをDefaultTeamに反映
        /// </summary>
        /// <param name="teamSetting"></param>
        private void ReflectGameMemberStamina(TeamSetting teamSetting)
        {
            // Only members who used stamina in this game are written back; each needs a default
            // member with the same PlayerId, or First throws.
            foreach (var gameMember in teamSetting.AllCurrentGameMembers)
            {
                if (gameMember.RemainingStamina < gameMember.MaxStamina)
                {
                    var defaultMember = teamSetting.AllDefaultTeamMembers.First(m => m.Player.PlayerId == gameMember.Player.PlayerId);
                    // Worked case: MaxStamina 100 with 30 left; half of the 70 used is 35, raised
                    // to MaxStamina × MinRecoverStamina if that is larger, so the default ends at
                    // 65 or more before the ability bonus.
                    defaultMember.RemainingStamina = gameMember.RemainingStamina;

                    // 回復量(回復量は全消費量の半分)
                    double recoveryPoint = (defaultMember.MaxStamina - defaultMember.RemainingStamina) * 1d / 2d;

                    // 回復量(回復量は最低でも最大スタミナの25％)
                    recoveryPoint = Math.Max(recoveryPoint, defaultMember.MaxStamina * EventConstants.MinRecoverStamina);

                    // The cast truncates the recovery to a whole number.
                    defaultMember.RemainingStamina += (int)recoveryPoint;

                    // Recovery adds another 10% of MaxStamina; LimitedPitch and FullRecovery go
                    // through ClearRemainingStamina instead of keeping the computed value.
                    if (defaultMember.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.Recovery)
                    {
                        defaultMember.RemainingStamina += (int)(defaultMember.MaxStamina * 0.1);
                    }
                    else if (defaultMember.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.LimitedPitch ||
                             defaultMember.Player.PitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.FullRecovery)
                    {
                        defaultMember.ClearRemainingStamina();
                    }

                    // Caps the result at MaxStamina after all additions.
                    if (defaultMember.RemainingStamina > defaultMember.MaxStamina)
                    {
                        defaultMember.RemainingStamina = defaultMember.MaxStamina;
                    }
                }
            }

            foreach (var gameMember in teamSetting.CurrentOutSideMembers)
            {
                // 出場していない選手は体力全回復
                var defaultMember = teamSetting.AllDefaultTeamMembers.First(m => m.Player.PlayerId == gameMember.Player.PlayerId);
                defaultMember.RemainingStamina = defaultMember.MaxStamina;
            }
        }

        #endregion ReflectGameMemberStamina

        #region 事前配球情報取得

        /// <summary>
        ///     配球
        /// </summary>
        private void GetPitchBallResult()
        {
            // 状況更新
            this.GameData.UpdateCurrentSituation(this.HighSpeedGameMode);

            // Takes the user's request if there is one, otherwise a computer choice, and applies
            // control errors to it.
            var actualBall = this.GetActualBall();

            // スタミナ消費
            if (this.GameData.StrikeCount > 0 || actualBall.PitchingCourse != PitchingCourse.PitchOut)
            {
                // Stamina is spent on every pitch except a pitch-out thrown with no strikes.
                this.GameData.CurrentPitcher.BurnUpStaminaByPitch(this.GameData.IsGearChanging);
            }

            this.GameData.AddThrowBallCount();

            // Non-batted results update the count before the passed-ball check, which depends on
            // the new count; batted balls leave the count to the fielding step.
            var result = this.GetPitchingBallResult(actualBall);
            if (result.PitchingBallResultKind != PitchingBallResultKind.BattingBall)
            {
                this.UpdateCount(result.PitchingBallResultKind);
                this.JudgePassBall(actualBall, result);
            }

            // Changeが発生して、盗塁等の情報が上書きされたらクリア
            if (this.IsEndInning() || this.GameData.LatestBattingResult.IsFourBallOrDeadBall())
            {
                // A walk or a third out cancels the steal orders, because the forced advance or
                // the inning change already moved the runners; without this, runners now on base
                // would be flagged for a steal they never attempted.
                this.GameData.CurrentBattingSwingData.IsSteal = false;
                this.GameData.CurrentBattingSwingData.AllRunnerStart = false;
            }

            // A plain steal sends the runners on first and second; the assertions state that a
            // steal from first is never ordered with the bases loaded, nor from second with third
            // occupied.
            if (this.GameData.CurrentBattingSwingData.IsSteal)
            {
                if (this.GameData.FirstRunnerMember != null)
                {
                    Assertion.Assert(this.GameData.AllRunnerMembers.Count != 3, "満塁では一塁ランナーは盗塁できない");
                    result.FirstRunnerSteal = true;
                }

                if (this.GameData.SecondRunnerMember != null)
                {
                    Assertion.Assert(this.GameData.ThirdRunnerMember == null, "三塁ランナーいては二塁ランナーは盗塁できない");
                    result.SecondRunnerSteal = true;
                }
            }
            // A full runner start sends every runner who is on base.
            if (this.GameData.CurrentBattingSwingData.AllRunnerStart)
            {
                if (this.GameData.FirstRunnerMember != null)
                {
                    result.FirstRunnerSteal = true;
                }
                if (this.GameData.SecondRunnerMember != null)
                {
                    result.SecondRunnerSteal = true;
                }
                if (this.GameData.ThirdRunnerMember != null)
                {
                    result.ThirdRunnerSteal = true;
                }
            }

            // Stored before SetIsHomeRun and the cut-in check, which read it from GameData.
            this.GameData.LatestPitchingBallResult = result;
            DefenseActionManager.SetIsHomeRun(this.GameData.LatestPitchingBallResult.BattedBall);

            // Cut-in is only evaluated in normal mode.
            if (!this.HighSpeedGameMode && this.GameData.FitCutInMinimumConditions)
            {
                this.GameData.LatestPitchingBallResult.BattedBall.IsCutInBattedBall = this.DefenseActionManager.IsCutInBattedBall();
            }

            this.AfterPitchAndBat?.Invoke(result);
        }

        private PitchingBallData GetActualBall()
        {
            // The request is cleared before use, so it can never apply to a second pitch;
            // PitchingMissionManager picks the ball when there is none.
            var requestBall = this.GameData.RequestedPitchingBallData;
            this.GameData.RequestedPitchingBallData = null;
            if (requestBall == null)
            {
                var missionManager = new PitchingMissionManager(this.GameData);
                requestBall = missionManager.GetRequestPitchBall();
            }

            return this.GetActualPitchBall(requestBall);
        }

        /// <summary>
        ///     実投球情報取得
        /// </summary>
        private PitchingBallData GetActualPitchBall(PitchingBallData requestBall)
        {
            var ability = this.GameData.CurrentPitcherAbirity;
            var result = new PitchingBallData();

            // 球威指定
            result.IsFastBall = requestBall.IsFastBall;
            // Only one ability survives: a fastball takes Fastball as its speed with no break, a
            // breaking ball takes Breakingball as its break with speed 0.
            result.BallSpeed = ability.Fastball;
            if (!result.IsFastBall)
            {
                result.BallSpeed = 0;
            }

            // 変化量指定
            result.BreakingAmount = ability.Breakingball;
            if (result.IsFastBall)
            {
                result.BreakingAmount = 0;
            }

            // Control check: Control 20 gives 8 + 20 × 4 / 10 = 16. A passed check, a pitch-out
            // request, or a ThreeBall pitcher at three balls keeps the requested course exactly.
            var controlKanren = 8.0 + (ability.Control * 4.0 / 10.0);
            int missCatchModifyValue;
            var missCatchCourse = ability.JudgByRandom(controlKanren, out missCatchModifyValue);
            if (missCatchCourse ||
                requestBall.PitchingCourse == PitchingCourse.PitchOut ||
                ability.MemberPitcherAbility.SpecialPitcherAbility == SpecialPitcherAbility.ThreeBall && this.GameData.BallCount == 3)

            // コントロールミスしない、敬遠、特殊３ボール
            {
                result.PitchingCourse = requestBall.PitchingCourse;
            }
            else
            {
                // コントロールミス
                var npcBall = RandomCreator.GetPercentValue() < 25; // 25の確率でNPC
                // On a miss the level is 5 with chance 5 + GetLowerValue(Control, 15), else 2 with
                // chance 15 + GetLowerValue(Control, 45), else 1; a level 5 miss always sets
                // npcBall, the direction flag handed to MistakeControl.
                var controlMiss = 5.0 + GameMemberAbility.GetLowerValue(ability.Control, 15.0);
                int controlMissLevel;
                if (RandomCreator.GetPercentValue() < controlMiss)
                {
                    //大失投
                    controlMissLevel = 5;
                    npcBall = true;
                }
                else
                {
                    controlMiss = 15.0 + GameMemberAbility.GetLowerValue(ability.Control, 45.0);
                    if (RandomCreator.GetPercentValue() < controlMiss)
                    {
                        //失投
                        controlMissLevel = 2;
                    }
                    else
                    {
                        controlMissLevel = 1;
                    }
                }
                // The level is the number of course steps moved; MistakeLevel keeps it as positive
                // when npcBall is true and negative otherwise, and stays 0 when no miss happened.
                result.PitchingCourse = MistakeControl(requestBall.PitchingCourse, controlMissLevel, npcBall);

                //コントロールミスレベル算出
                if (npcBall)
                {
                    result.MistakeLevel = controlMissLevel;
                }
                else
                {
                    result.MistakeLevel = controlMissLevel * -1;
                }
            }

            // A MistakeLevel of 0 is what earns the control bonus in ConvertCourseToAbilityValue.
            result.CourseValue = ConvertCourseToAbilityValue(result.PitchingCourse, ability.Control, result.MistakeLevel == 0);

            // Pitch-outs get no change-of-pitch offset and reset the streak to 0, so the next
            // pitch starts fresh.
            if (result.PitchingCourse != PitchingCourse.PitchOut)
            {
                // The offset is read before the streak is updated, so it reflects the earlier
                // pitches. Example: after three fastballs (streak 3) a breaking ball gains 6 break
                // and the streak restarts at 1, while a fourth fastball loses 6 speed and the
                // streak becomes 4.
                var refreshValue = GetOffsetValueByChabgeBallKind(this.GameData, result.IsFastBall);
                if (result.IsFastBall)
                {
                    result.BallSpeed += refreshValue;
                }
                else
                {
                    result.BreakingAmount += refreshValue;
                }

                if (this.GameData.ContinueingSameBallCount == 0 || this.GameData.PreviousBallKind != result.IsFastBall)
                {
                    this.GameData.PreviousBallKind = result.IsFastBall;
                    this.GameData.ContinueingSameBallCount = 1;
                }
                else
                {
                    this.GameData.ContinueingSameBallCount++;
                }

                // Per-batter pitch-type counters, reset in ClearBatterInfo.
                if (result.IsFastBall)
                {
                    this.GameData.CurrentFastBallCount++;
                }
                else
                {
                    this.GameData.CurrentBrakingBallCount++;
                }
            }
            else
            {
                this.GameData.ContinueingSameBallCount = 0;
            }
            return result;
        }

        /// <summary>
        ///     球種切り替え補正値を取得
        /// </summary>
        public static double GetOffsetValueByChabgeBallKind(GameData gameData, bool isFastBall)
        {
            // A streak of 0, at the start of a batter or after a pitch-out, gives no offset.
            if (gameData.ContinueingSameBallCount == 0)
            {
                return 0;
            }
            var step = 2.0;
            if (gameData.PreviousBallKind != isFastBall)
            {
                // The streak is capped at 4, so the result lies between -8 and +8 in steps of 2:
                // positive when the pitch type switches, negative when it repeats.
                var count = gameData.ContinueingSameBallCount < 4 ? gameData.ContinueingSameBallCount : 4;
                return step * count;
            }
            else
            {
                var count = gameData.ContinueingSameBallCount < 4 ? gameData.ContinueingSameBallCount : 4;
                return -1 * step * count;
            }
        }

        /// <summary>
        ///     能力色相対値算出
        /// </summary>
        /// <returns></returns>
        private static double ConvertCourseToAbilityValue(PitchingCourse course, double controlValue, bool noMistake)
        {
            // Base difficulty by course: 0 for Center, 6 for Sweet, 14 for Severe, Corner,
            // ScantBall and NormalBall, 30 for anything else.
            const double kyoyuukaku = 14;
            double baseValue;
            switch (course)
            {
                case PitchingCourse.Center:
                    baseValue = 0;
                    break;
                case PitchingCourse.Sweet:
                    baseValue = 6;
                    break;
                case PitchingCourse.Severe:
                case PitchingCourse.Corner:
                    baseValue = kyoyuukaku;
                    break;
                case PitchingCourse.ScantBall:
                case PitchingCourse.NormalBall:
                    baseValue = kyoyuukaku;
                    break;
                default:
                    baseValue = 30;
                    break;
            }
            var modValue = 0.0;
            // The bonus depends on PitchingCourse's declared order: only courses at or after
            // Severe that were thrown without a control miss get it.
            if (noMistake && course >= PitchingCourse.Severe)
            {
                modValue = GameMemberAbility.GetHigherValueOverBaseline(controlValue, 8); //コントロールミス不成立時の特大ボーナス
            }
            return baseValue + modValue;
        }

        /// <summary>
        ///     ミスによるコース移動
        /// </summary>
        /// <param name="requestCourse"></param>
        /// <param name="mistakeLevel">ミスレベル,コーナーの場合は値で倍化</param>
        /// <param name="inOrOut">インコースならtrue、アウトコースならfalse</param>
        /// <returns></returns>
        private static PitchingCourse MistakeControl(PitchingCourse requestCourse, int mistakeLevel, bool inOrOut)
        {
            // Corner requests move one extra step; a level 2 miss on a Corner moves three steps.
            if (requestCourse == PitchingCourse.Corner)
            {
                mistakeLevel++;
            }

            PitchingCourse resultCourse;
            // true walks the enum value downward and false upward, one step per level, skipping
            // value 3 and clamped to 0..6, so 3 is never returned. Example: from 5 at level 2 with
            // true, 4, then 3 becomes 2, giving 2.
            if (inOrOut)
            {
                var i = (int)requestCourse;
                do
                {
                    i -= 1;
                    if (i == 3)
                    {
                        i--;
                    }

                    i = Math.Max(i, 0);
                    resultCourse = (PitchingCourse)i;
                    mistakeLevel -= 1;
                }
                while (mistakeLevel > 0);
            }
            else
            {
                var i = (int)requestCourse;
                do
                {
                    i += 1;
                    if (i == 3)
                    {
                        i++;
                    }

                    i = Math.Min(i, 6);
                    resultCourse = (PitchingCourse)i;
                    mistakeLevel -= 1;
                }
                while (mistakeLevel > 0);
            }
            return resultCourse;
        }

        #endregion 配球

        #region 配球結果

        /// <summary>
        ///     配球結果取得
        /// </summary>
        private PitchingBallResult GetPitchingBallResult(PitchingBallData actualBall)
        {
            //退き際を決めるのは審判であり投手ではないので実コースではなく見た目ｺｰｽを判定に使う
            var judgmentCourse = this.GetJudgmentCourse(actualBall);
            // Stored on the ball so that BattingMissionManager can base the swing decision on what
            // the batter saw.
            actualBall.PitchingCourseByBattingEye = judgmentCourse;

            // 盗塁起動

            var missionManager = new BattingMissionManager(this.GameData);
            // Steal and runner-start orders also arrive in this swing data and are read later in
            // GetPitchBallResult.
            this.GameData.CurrentBattingSwingData = missionManager.GetSwingData(actualBall);

            if (!this.GameData.CurrentBattingSwingData.IsSwing)
            {
                // A taken pitch is called from the actual course.
                if (actualBall.PitchingCourse.IsStrike())
                {
                    return new PitchingBallResult(PitchingBallResultKind.NoSwingStrike, actualBall, null);
                }
                else if (actualBall.PitchingCourse == PitchingCourse.WildPitchBall && RandomCreator.GetPercentValue() < Constants.DeadBallPercent) // 5パーセント程度偶然デッドボール
                {
                    // Only a taken WildPitchBall can hit the batter, with chance
                    // Constants.DeadBallPercent.
                    return new PitchingBallResult(PitchingBallResultKind.DeadBall, actualBall, null);
                }
                else
                {
                    return new PitchingBallResult(PitchingBallResultKind.Ball, actualBall, null);
                }
            }

            // 打球起動

            // スイングミスするか
            var ability = this.GameData.CurrentBatterAbility;

            // Contact value: Meet 30 against a fastball of speed 20 gives 13 + (30 − 20 − 0) × 2.5
            // / 10 = 15.5, plus 2 for a non-Cut swing = 17.5, which then goes through
            // GetHigherValue with 100 before the roll.
            var kanren = 13 + (ability.Meet - actualBall.BallSpeed * 10.0 / 10.0 - actualBall.BreakingAmount) * 2.5 / 10.0; // コンタクト値
            if (actualBall.IsFastBall)
            {
                if (this.GameData.CurrentBattingSwingData.BattingSwingKind != BattingSwingKind.Cut)
                {
                    kanren += 2; // 振り抜きなら強めのスイングになる
                }
            }
            var percent = GameMemberAbility.GetHigherValue(kanren, 100.0);
            // Swinging at a pitch-out loses 40 points of contact chance.
            if (actualBall.PitchingCourse == PitchingCourse.PitchOut)
            {
                percent -= 40;
            }
            var swingMiss = !JudgByRandom(percent);
            if (swingMiss)
            {
                return new PitchingBallResult(PitchingBallResultKind.SwingMiss, actualBall, null);
            }

            // 野手が捕球できるかチェックする前に打球はバントか力一杯飛ばしているかの情報が必要。
            var battedBall = this.GetBattedBall(actualBall);
            return new PitchingBallResult(PitchingBallResultKind.BattingBall, actualBall, battedBall);
        }

        /// <summary>
        ///     打球を取得
        /// </summary>
        private BattedBall GetBattedBall(PitchingBallData actualBall)
        {
            // Built in order: sweet-spot roll, impact, speed, a possible wide direction, fly or
            // grounder with its kind and drop time, side adjustments, distance caps, then clamps.
            var result = new BattedBall();

            var ability = this.GameData.CurrentBatterAbility;

            // 真芯判定
            var power = this.GetVallueByRandomOffset(ability.Power);
            // Power is randomly rescaled once and reused for impact and speed; the sweet-spot
            // chance grows with Meet and Power and shrinks with pitch speed, break and course
            // difficulty.
            var isHitCore = JudgByRandom(GameMemberAbility.GetHigherValue(12.0 + (ability.MeetWithOffsetByS * 8 / 10 + ability.Power * 2 / 10 - actualBall.BallSpeed * 2 / 10 - actualBall.BreakingAmount * 7 / 10 - actualBall.CourseValue * 3 / 10) * 3 / 10, 100));

            result.HitCore = isHitCore;

            // Impact ignores break and course (the course term is multiplied by 0); missing the
            // sweet spot halves it, and it is then held within 0..100.
            var impact = ability.MeetWithOffsetByS * 5 / 10 + power * 5 / 10 - actualBall.BallSpeed * 10 / 10 - actualBall.CourseValue * 0 /* コースは打球インパクトには関係しない */ / 10;
            double rawImpact = GameMemberAbility.GetHigherValue(10.0 + impact * 3 / 10, 100); // 10はinpact下限値。これより小さくならない
            
            // 芯を外した場合はインパクト半減
            if (!isHitCore)
            {
                rawImpact *= 0.5;
            }
            
            rawImpact = Math.Max(rawImpact, 0.0);
            rawImpact = Math.Min(100, rawImpact);
            result.ImpactPercent = rawImpact;

            if (!this.GameData.CurrentBattingBunt)
            {
                // Meet is multiplied by 0, so speed follows the rescaled power only. Example:
                // power 40 gives 16 + 40 × 2 / 10 = 24; with impact 50 that becomes 24 × 90 / 100
                // = 21.6 before Constants.BattedBallSpeedOffSet.
                var rawSpeed = 16 + ((ability.Meet * 0 / 10) + (power * 10 / 10)) * 2 / 10; // 基本(真芯)16m/s相当

                result.Speed = rawSpeed * (80 + result.ImpactPercent * 2 / 10) / 100 * Constants.BattedBallSpeedOffSet;
            }
            else
            {
                // バント
                SetBattedBallSpeedByBunt(ability, result);
            }

            //打球方向
            var sideKikenomi = false;
            // sideKikenomi marks a ball sent outside the ±45 range and also skips the final clamp;
            // kikenomi forces the liner path or turns a grounder into a fly.
            var kikenomi = false;

            const int minDaflyPercent = 0;
            // Despite its name, daflyPercent here is the chance of a wide direction, not of a fly.
            double daflyPercent = 0;
            if (!this.GameData.CurrentBattingBunt)
            {
                //バントでない
                if (isHitCore)
                {
                    //真芯
                    var courseValue = actualBall.CourseValue - ability.Meet;
                    // Sweet-spot case: a course harder than Meet raises the chance by 40 points
                    // per 20 of difference, and a deliberate ball outside the zone (no control
                    // miss) adds 70.
                    daflyPercent = 15 + 40 * (courseValue / 20);
                    if (!actualBall.PitchingCourse.IsStrike() && actualBall.MistakeLevel == 0)
                    {
                        daflyPercent += 70;
                    }
                }
                else
                {
                    //芯だはずし
                    var courseValue = ability.Meet - actualBall.CourseValue;
                    // Off-center contact has a flat 25.
                    daflyPercent = 25 + 0 * (courseValue / 20);
                }
                // A pinch-hitter-god pinch hitter with a ball slower than 1.7 always goes wide and
                // is forced onto the liner path.
                if (ability.MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitterGod && ability.GameMember.IsPinchHitter && result.Speed < 1.7)
                {
                    daflyPercent = 100;
                    kikenomi = true;
                }
            }
            else
            {
                //バント
                var courseValue = ability.Wisdom - actualBall.BallSpeed - actualBall.BreakingAmount;
                // Bunt: Wisdom above pitch speed plus break raises the chance, and safety bunts
                // add more for a difficult course.
                daflyPercent = 15 + 30 * (courseValue / 20);
                if (this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.SafetyBunt)
                {
                    daflyPercent += 30 * (actualBall.CourseValue / 20);
                }
            }
            daflyPercent = Math.Max(daflyPercent, minDaflyPercent);


            // A Cut swing always sends the ball wide.
            if (this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Cut)
            {
                daflyPercent = 100;
            }

            if (RandomCreator.GetPercentValue() < daflyPercent)
            {
                sideKikenomi = true;
                // Wide directions: an off-center swing goes to 140..180 on either side, a
                // sweet-spot swing to 46..60 on either side, and a bunt to 46..60 on the side
                // chosen by DecideDirectionByBunt.
                if (!this.GameData.CurrentBattingBunt)
                {
                    //バントでない
                    if (!isHitCore)
                    {
                        //トロイ詰まり
                        result.SideDirection = RandomCreator.GetBool() ? RandomCreator.GetRandomValue(140, 180) : RandomCreator.GetRandomValue(-180, -140);
                    }
                    else
                    {
                        //振り回しオーバースイング
                        result.SideDirection = RandomCreator.GetBool() ? RandomCreator.GetRandomValue(46, 60) : RandomCreator.GetRandomValue(-60, -46);
                    }
                }
                else
                {
                    result.SideDirection = this.DecideDirectionByBunt() ? RandomCreator.GetRandomValue(46, 60) : RandomCreator.GetRandomValue(-60, -46);
                }
            }

            //フライかどうか
            var dafly = RandomCreator.GetPercentValue() < Constants.FlyPercent;
            // A requested fly or grounder is honored with a chance based on Wisdom; otherwise the
            // Constants.FlyPercent roll stands.
            if (this.GameData.CurrentBattingSwingData.IsFly.HasValue)
            {
                double value = GameMemberAbility.GetHigherValue(0 + ability.Wisdom * 10 / 10, 100);
                if (RandomCreator.GetPercentValue() < value)
                {
                    //フライ配分なら
                    dafly = this.GameData.CurrentBattingSwingData.IsFly.Value;
                }
            }
            // Batter abilities can still override: AverageHitter and PowerHitter each take over on
            // half their rolls and HitMachine always hits on the ground; as an else-if chain only
            // one applies.
            if (!this.GameData.CurrentBattingBunt)
            {
                //バントでない
                if (ability.MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.AverageHitter && RandomCreator.GetPercentValue() < 50)
                {
                    dafly = false;
                }
                else if (ability.MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.PowerHitter && RandomCreator.GetPercentValue() < 50)
                {
                    dafly = true;
                }
                else if (ability.MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.HitMachine)
                {
                    dafly = false;
                }

                //内野シフト判定
                if (!dafly && result.Speed * 12 >= (Constants.Defense6PointDefault - Constants.PointHomeBase).Length)
                {
                    // A grounder fast enough that 12 times its speed reaches the distance from
                    // home to Constants.Defense6PointDefault becomes a forced fly.
                    dafly = true;
                    kikenomi = true;
                }
            }
            if (dafly)
            {
                //フライ補正
                result.Speed *= Constants.DownBattedBallSpeedByFly;

                // ball is the baseline drop time from the reduced speed; a pop fly halves speed
                // and doubles drop time, keeping speed × time at the baseline product.
                var ball = result.Speed * Constants.DropTimeOffSet;
                double powerPercent = 0;
                if (!isHitCore)
                {
                    result.FlyKind = FlyKind.PopFly;
                    powerPercent = 50;
                    result.Speed *= powerPercent / 100;
                    result.DropTime = (int)(ball * 100 / powerPercent);
                }
                else
                {
                    // Sweet-spot flies become liners on a roll of MinLinerPercent plus a
                    // Meet-and-Power term, or always when forced.
                    double higherMeetPower = GameMemberAbility.GetHigherValue(ability.MeetAndPower, 40);
                    if (JudgByRandom(Constants.MinLinerPercent + higherMeetPower) || kikenomi)
                    {
                        // 野手の位置的フェアゾーンを通過？【芯】（全体）
                        result.FlyKind = FlyKind.Liner;
                        var ko = RandomCreator.GetRandomValue(-10, 10);
                        // Liner drop time is 50% plus half the impact plus -10..10 percent of the
                        // baseline; impact 60 with no jitter gives 80%.
                        result.DropTime = (int)(ball * (50 + result.ImpactPercent * 5 / 10 + ko) / 100);
                        // 落球地点が野手より遠く、かつ稀に超越低空でも開放する
                        if ((result.Speed * result.DropTime < Constants.FenceOverDistance && RandomCreator.GetPercentValue() < 25) || kikenomi)
                        {
                            // 野手の位置的フェアゾーンを通過
                            result.FlyKind = FlyKind.LowLiner;
                            // A low liner drops in half the time at speed / 0.7, about 1.43 times;
                            // it is chosen for short liners one time in four, or always when
                            // forced.
                            result.DropTime = (int)(result.DropTime * 0.5);
                            result.Speed /= 0.7;
                        }
                    }
                    else
                    {
                        //野手の位置的フェアゾーンを通過こずれ系
                        result.FlyKind = FlyKind.NormalFly;
                        // Normal fly: impact 60 gives powerPercent 80, so speed × 0.8 and drop
                        // time × 1.25 of the baseline; higher impact means a faster, shorter
                        // flight.
                        powerPercent = 50 + result.ImpactPercent * 5 / 10;
                        result.Speed *= powerPercent / 100;
                        result.DropTime = (int)(ball * 100 / powerPercent);
                    }
                }
                // Floor on drop time, with a separate floor for low liners.
                result.DropTime = Math.Max(result.DropTime, result.FlyKind == FlyKind.LowLiner ? Constants.MinDropTimeForLowLiner : Constants.MinDropTime);

                if (!sideKikenomi)
                {
                    // Pull hitters get a -45..-40 direction one time in ten.
                    result.SideDirection = RandomCreator.GetRandomValue(-45, 45);
                    if (this.GameData.CurrentBatter.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PullHitter && RandomCreator.GetPercentValue() < 10)
                    {
                        result.SideDirection = RandomCreator.GetRandomValue(-45, -40);
                    }
                }
            }
            else
            {
                //ゴロ
                result.DropTime = 0;
                // Off-center non-bunt grounders keep only 10% to 70% of their speed.
                if (!isHitCore && !this.GameData.CurrentBattingBunt)
                {
                    //振り回し詰まり
                    result.Speed *= RandomCreator.GetRandomValue(10, 70) / 100.0;
                }

                if (!sideKikenomi)
                {
                    if (!this.GameData.CurrentBattingBunt)
                    {
                        //バントでない
                        var groundErrorOffset = GameMemberAbility.GetRandamRoundValue(GameMemberAbility.GetLowerValueOverBaseline(ability.MeetAndPower, 5)) + 8;
                        // The spread starts at 8 plus a rounded Meet-and-Power term and narrows by
                        // one with the infield drawn in.
                        if (this.GameData.InFielderDrawIn)
                        {
                            groundErrorOffset--;
                        }
                        // Base direction roll: below 26 Center, below 58 Right, below 90 Left,
                        // otherwise ThirdBase; FirstBase is never rolled.
                        var groundIdx = RandomCreator.GetPercentValue();
                        BattingGroundDirection groundDirection;
                        if (groundIdx < 26)
                        {
                            groundDirection = BattingGroundDirection.Center;
                        }
                        else if (groundIdx < 26 + 32)
                        {
                            groundDirection = BattingGroundDirection.Right;
                        }
                        else if (groundIdx < 26 + 32 + 32)
                        {
                            groundDirection = BattingGroundDirection.Left;
                        }
                        else
                        {
                            groundDirection = BattingGroundDirection.ThirdBase;
                        }
                        // The overrides run in order, so later ones win: PullHitter, RightBatting
                        // swing, HitAndRun coin toss, HitTheOtherWay turning Left into Right two
                        // times in three, then the debug direction.
                        if (this.GameData.CurrentBatter.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PullHitter && RandomCreator.GetPercentValue() < 10)
                        {
                            groundDirection = BattingGroundDirection.ThirdBase;
                        }

                        if (this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.RightBatting)
                        {
                            groundDirection = BattingGroundDirection.Right;
                        }

                        if (this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.HitAndRun)
                        {
                            groundDirection = RandomCreator.GetBool() ? BattingGroundDirection.Right : BattingGroundDirection.Left;
                        }

                        if (this.GameData.CurrentBatter.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.HitTheOtherWay && groundDirection == BattingGroundDirection.Left && RandomCreator.GetPercentValue() < 66)
                        {
                            groundDirection = BattingGroundDirection.Right;
                        }

                        if (DebugBattingDirection != BattingGroundDirection.Invalid)
                        {
                            groundDirection = DebugBattingDirection; // デバッグ用で判定向き固定の場合はその向きに固定
                        }

                        double groundErrorDirection;
                        switch (groundDirection)
                        {
                            // Center and the two gaps aim along the angle between the named
                            // defense points; Center also widens the spread by 2.
                            case BattingGroundDirection.Center:
                                groundErrorOffset += 2;
                                groundErrorDirection = Vector.GetAngle(this.GameData.Defense4Point, this.GameData.Defense6Point);
                                break;
                            case BattingGroundDirection.Right:
                                groundErrorDirection = Vector.GetAngle(this.GameData.Defense3Point, this.GameData.Defense4Point);
                                break;
                            case BattingGroundDirection.Left:
                                groundErrorDirection = Vector.GetAngle(this.GameData.Defense5Point, this.GameData.Defense6Point);
                                break;
                            case BattingGroundDirection.FirstBase:
                                groundErrorDirection = 45;
                                break;
                            case BattingGroundDirection.ThirdBase:
                                groundErrorDirection = -45;
                                break;
                            default:
                                throw new Exception("Invalid BattingGroundDirection");
                        }
                        // A random offset within ±spread; for FirstBase and ThirdBase it is halved
                        // and signed toward the fair side of the ±45 line. Example: ThirdBase with
                        // a roll of -8 gives +4, a direction of -41.
                        var groundErrorDirectionValue = RandomCreator.GetRandomValue(groundErrorOffset * -1, groundErrorOffset);
                        if (groundDirection == BattingGroundDirection.FirstBase)
                        {
                            groundErrorDirectionValue = Math.Abs(groundErrorDirectionValue / 2) * -1;
                        }
                        else if (groundDirection == BattingGroundDirection.ThirdBase)
                        {
                            groundErrorDirectionValue = Math.Abs(groundErrorDirectionValue / 2);
                        }
                        // The unsigned offset is kept as errorDirection for the strong-grounder
                        // test at the end.
                        result.errorDirection = Math.Abs(groundErrorDirectionValue);
                        result.SideDirection = groundErrorDirection + groundErrorDirectionValue;
                        // Directions are mirrored for left-handed batters.
                        if (ability.GameMember.Player.IsLeftBox)
                        {
                            result.SideDirection *= -1;
                        }

                        // RightBatting is true for FirstBase or Right with a right-handed batter,
                        // and for ThirdBase or Left with a left-handed one.
                        if (!ability.GameMember.Player.IsLeftBox)
                        {
                            result.RightBatting = groundDirection == BattingGroundDirection.FirstBase || groundDirection == BattingGroundDirection.Right;
                        }
                        else
                        {
                            result.RightBatting = groundDirection == BattingGroundDirection.ThirdBase || groundDirection == BattingGroundDirection.Left;
                        }
                        //ファーストライナー
                        if (isHitCore)
                        {
                            // Sweet-spot grounders can become low liners: Meet 30 gives (30 − 15)
                            // × 2 = 30%, plus 10 for HitMachine, and the drop time is the average
                            // distance to default positions 8 and 6 divided by speed.
                            double battingPar = (ability.Meet - 15) * 2;
                            if (ability.MemberFielderAbility.SpecialFielderAbility == SpecialFielderAbility.HitMachine)
                            {
                                battingPar += 10;
                            }
                            if (RandomCreator.GetPercentValue() < battingPar)
                            {
                                //ファーストライナー
                                dafly = true;
                                kikenomi = true;
                                result.FlyKind = FlyKind.LowLiner;
                                var length = ((Constants.Defense8PointDefault - Constants.PointHomeBase).Length + (Constants.Defense6PointDefault - Constants.PointHomeBase).Length) / 2;
                                result.DropTime = (int)(length / result.Speed);
                            }
                        }
                    }
                    else
                    {
                        //バント
                        this.SetBattedBallSideDirectionByBunt(ability, result);
                    }
                }
            }

            // Non-bunt side adjustment: on one side the ball slows by 5% per 45 of SideDirection
            // (×0.95 at 45, ×0.8 at 180 for a wide ball), or gains 10% for HitTheOtherWay; on the
            // other side it gains the same 5% per 45.
            if (!this.GameData.CurrentBattingBunt)
            {
                //バントでない
                if (!ability.GameMember.Player.IsLeftBox && result.SideDirection > 0 || ability.GameMember.Player.IsLeftBox && result.SideDirection < 0)
                {
                    //左打者アウトステップ、右打者インステップ = 差し込まれて飛ばない
                    if (this.GameData.CurrentBatter.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.HitTheOtherWay)
                    {
                        //流し打ち名人
                        result.Speed *= 1.1;
                    }
                    else
                    {
                        result.Speed *= 1 - (Math.Abs(result.SideDirection) / 45) * 0.05; //最大1割減速
                    }
                }
                else
                {
                    //左打者インステップ、右打者アウトステップ
                    result.Speed *= 1 + (Math.Abs(result.SideDirection) / 45) * 0.05; //最大1割増速
                }
            }

            // For flies and liners a travel product of 145 or more is cut back half the time.
            // Example: speed 2 and drop time 100 give 200, so time becomes max(72, 80) = 80 and
            // the product 160.
            if (dafly)
            {
                var flyTotalMeter = result.Speed * result.DropTime;
                //一定以上はフェンス超えない重量制限
                if (flyTotalMeter >= 145 && RandomCreator.GetPercentValue() < 50)
                {
                    //Timeを短くしてMeter*Secを145以下にする
                    var time1 = (int)(145 / result.Speed);
                    var time2 = (int)(result.DropTime * 0.8);
                    result.DropTime = Math.Max(time1, time2);
                    flyTotalMeter = result.Speed * result.DropTime;
                }

                // チュートリアルでホームランを出さないようにする
                if (this.GameData.IsTutorialGame)
                {
                    // In tutorial games the drop time is shortened so speed × time is at most
                    // Constants.FenceOverDistance.
                    if (flyTotalMeter >= Constants.FenceOverDistance)
                    {
                        int time = (int)(Constants.FenceOverDistance / result.Speed);
                        result.DropTime = time;
                    }
                }
            }

            // Speed floor applied after every multiplier.
            result.Speed = Math.Max(result.Speed, Constants.MinBattedBallSpeed);

            if (!sideKikenomi)
            {
                //ファール方向補正
                result.SideDirection = Math.Min(45, result.SideDirection);
                result.SideDirection = Math.Max(-45, result.SideDirection);
            }

            // Strong grounder: on the ground, fair, sweet spot, speed at least 1.4418 and an
            // offset of at most 8.
            if (!dafly && !result.IsFoulDirection && result.HitCore && result.Speed >= 1.4418 && result.errorDirection <= 8)
            {
                result.IsStrongGroundBall = true;
            }
            return result;
        }

        /// <summary>
        ///     バント処理時打球速度取得
        /// </summary>
        private static void SetBattedBallSpeedByBunt(GameMemberAbility memberAbility, BattedBall battedBall, bool? strong = null, bool median = false)
        {
            //どちらにしても完全運
            double percentbase;
            // A null strong lets a one-in-three roll pick a hard bunt; a null that misses the roll
            // and an explicit false both take the soft branch.
            if (strong == null && RandomCreator.GetPercentValue() < 33)
            {
                //意図しない衝突点は完全チャンス　
                strong = true;
            }
            if (strong == true)
            {
                // Hard bunts land 0 to (Wisdom term + 30) percent above BestBuntBallSpeed, soft
                // bunts 0 to (term + 40) percent below, and median takes the midpoint. With the
                // term at 0: hard 100%..130%, median 115%; soft 60%..100%, median 80%.
                percentbase = GameMemberAbility.GetLowerValueOverBaseline(memberAbility.Wisdom, 30);

                percentbase += 30;
                percentbase = median ? percentbase / 2 : RandomCreator.GetRandomValue(0, (int)percentbase);
            }
            else
            {
                percentbase = -GameMemberAbility.GetLowerValueOverBaseline(memberAbility.Wisdom, 40);

                percentbase -= 40;
                percentbase = median ? percentbase / 2 : RandomCreator.GetRandomValue((int)percentbase, 0);
            }
            battedBall.Speed = Constants.BestBuntBallSpeed * (100 + percentbase) / 100;
        }

        /// <summary>
        ///     バント時の打球方向を設定
        /// </summary>
        private void SetBattedBallSideDirectionByBunt(GameMemberAbility memberAbility, BattedBall battedBall, bool median = false)
        {
            // Angle inside the ±45 line: with rand 8 the median is 4, giving 41 or -41. The bunt
            // direction is not mirrored for left-handed batters.
            var rand = (int)GameMemberAbility.GetLowerValueOverBaseline(memberAbility.Wisdom, 30);
            rand += 8;

            var angle = median ? rand / 2 : RandomCreator.GetRandomValue(0, rand);

            if (this.DecideDirectionByBunt())
            {
                battedBall.SideDirection = 45 - angle;
            }
            else
            {
                battedBall.SideDirection = -45 + angle;
            }
        }

        /// <summary>
        ///     バント時の方向を決める(ファースト方向>サード方向)
        /// </summary>
        private bool DecideDirectionByBunt()
        {
            // Safety bunts and squeezes go to the negative side, every other bunt to the positive
            // side.
            return (this.GameData.CurrentBattingSwingData.BattingSwingKind != BattingSwingKind.SafetyBunt && this.GameData.CurrentBattingSwingData.BattingSwingKind != BattingSwingKind.Squeeze);
        }

        /// <summary>
        ///     打撃側判定コース取得
        /// </summary>
        private PitchingCourse GetJudgmentCourse(PitchingBallData actualBall)
        {
            PitchingCourse result;
            var ability = this.GameData.CurrentBatterAbility;

            // Eye value: BattingEye 30 against speed 20 and no break gives 14 + 10 × 4 / 10 = 18;
            // two strikes help on strikes and hurt on balls, and balls are 4 harder to read.
            var battingEyeKanren = 14 + (ability.BattingEye - actualBall.BallSpeed - actualBall.BreakingAmount) * 4 / 10;
            var actualCourse = actualBall.PitchingCourse;
            if (actualCourse.IsStrike())
            {
                if (this.GameData.StrikeCount == 2)
                {
                    battingEyeKanren += 2;
                }
            }
            else
            {
                battingEyeKanren -= 4;
                if (this.GameData.StrikeCount == 2)
                {
                    battingEyeKanren -= 2;
                }
            }

            int missCatchModifyValue;
            // A pitch-out is always read correctly; a failed read moves the course one step, a
            // strike upward in enum value and a ball downward.
            var missCatchCourse = actualCourse == PitchingCourse.PitchOut || ability.JudgByRandom(battingEyeKanren, out missCatchModifyValue);
            if (missCatchCourse)
            {
                //キャッチミスなら
                result = actualCourse;
            }
            else
            {
                var npcBall = !actualCourse.IsStrike();
                //バットと審判はキャッチミスコース等価
                result = MistakeControl(actualCourse, 1, npcBall);
            }
            return result;
        }

        /// <summary>
        ///     シミュレーション実施
        /// </summary>
        private bool UnableBuntBySimulation(BattingSwingKind battingSwingKind)
        {
            Assertion.Assert(battingSwingKind == BattingSwingKind.Bunt || battingSwingKind == BattingSwingKind.Squeeze || battingSwingKind == BattingSwingKind.SafetyBunt, "battingSwingKind == BattingSwingKind.Bunt || battingSwingKind == BattingSwingKind.Squeeze || battingSwingKind == BattingSwingKind.SafetyBunt");

            // A temporary bunt swing lets the DefenseActionManager predicates see a bunt;
            // LatestPitchingBallResult is replaced by a result holding the test ball, which the
            // next real pitch overwrites.
            this.GameData.CurrentBattingSwingData = new BattingSwingData { IsSwing = true, BattingSwingKind = battingSwingKind };
            var battedBall = new BattedBall();
            // Median direction, so the test uses the middle of the possible bunt angles instead of
            // a random one.
            this.SetBattedBallSideDirectionByBunt(this.GameData.CurrentBatterAbility, battedBall, true);

            this.GameData.LatestPitchingBallResult = new PitchingBallResult(PitchingBallResultKind.BattingBall, new PitchingBallData(), battedBall);

            try
            {
                Func<bool> hitFairZoneFunc;
                switch (battingSwingKind)
                {
                    case BattingSwingKind.Bunt:
                        hitFairZoneFunc = this.DefenseActionManager.CanBuntBattedBall;
                        break;
                    case BattingSwingKind.Squeeze:
                        hitFairZoneFunc = this.DefenseActionManager.CanSqueezeBattedBall;
                        break;
                    case BattingSwingKind.SafetyBunt:
                        hitFairZoneFunc = this.DefenseActionManager.CanSafetyBuntBattedBall;
                        break;
                    default:
                        throw new Exception("Invalid battingSwingKind");
                }

                // Tried at the median hard speed, then the median soft speed; if either would not
                // stay fair, the bunt type is marked unable.
                SetBattedBallSpeedByBunt(this.GameData.CurrentBatterAbility, battedBall, true, true);
                var fairzone1 = hitFairZoneFunc();
                if (!fairzone1)
                {
                    return true;
                }

                SetBattedBallSpeedByBunt(this.GameData.CurrentBatterAbility, battedBall, false, true);
                var fairzone2 = hitFairZoneFunc();
                if (!fairzone2)
                {
                    return true;
                }
                return false;
            }
            finally
            {
                // Runs even if a predicate throws, so no simulated swing is left in GameData.
                this.GameData.CurrentBattingSwingData = null;
            }
        }

        #endregion 配球結果

        /// <summary>
        ///     プレイ前準備
        /// </summary>
        public void Prepare()
        {
            if (this.GameData.IsEnd)
            {
                return;
            }

            // Missions are cleared only when a runner-changing play flagged them; otherwise they
            // stay for the same batter.
            if (this.IsClearMissionsByOnePitching)
            {
                this.ClearMissions();
            }

            this.GameData.CurrentBattingSwingData = null;
            // Snapshot of this batter's throw count, taken before the next pitch adds to it.
            this.GameData.ThrowBallCountForSteal = this.GameData.ThrowBallCountForCurretBatter;

            // Substitutions go first, so mode, shift and simulation are computed for the players
            // who will actually take part.
            this.ChangeMember();
            this.ChangeGameMode();
            this.UpdateDefenseShiftInternal();

            // Bunt checks rerun only after a batter change or a base-state change requested them.
            if (this.GameData.NeedSimulation)
            {
                this.GameData.NeedSimulation = false;
                this.SetSimulationResult();
            }

            // Pre-pitch cheering is decided last, once the mode for this pitch is known.
            this.SetCheeringBeforePitching();
            this.Preparated?.Invoke();
        }

        private void UpdateDefenseShiftInternal(bool forcedUpdate = false)
        {
            if (Constants.IsDebugValidationMode)
            {
                return;
            }

            // In normal mode a defending user team keeps its shift unless forcedUpdate is true.
            if (!this.HighSpeedGameMode && this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense && !forcedUpdate) //ユーザーチームのは表示のたびに特例で計算をするのでだめだめ
            {
                return;
            }

            // All three flags are cleared first, so each call starts from no shift.
            this.GameData.OutFielderDrawIn = false;
            this.GameData.InFielderDrawIn = false;
            this.GameData.BuntShift = false;
            // A battery Wisdom under 8 keeps the default positions.
            if (this.GameData.CurrentBatteryWisdom < 8)
            {
                return;
            }

            if (!this.GameData.UnableSafetyBuntForDefense)
            {
                // Example: safety-bunt ability 10 against a third baseman with Defense 5 gives 5,
                // which draws the infield in but is short of the 6 a bunt shift needs along with
                // battery Wisdom of 12.
                double difference = this.GameData.CurrentBatter.SafetyBuntAbility - this.GameData.GetDefenseMember(DefensePosition.Third).Defense;

                if (difference >= 4)
                {
                    this.GameData.InFielderDrawIn = true;
                }
                if (difference >= 6)
                {
                    if (this.GameData.CurrentBatteryWisdom >= 12)
                    {
                        // 投手の知力が高い場合バントシフトになる
                        this.GameData.BuntShift = true;
                    }
                }
            }

            // From the seventh inning in a tied game, a runner on third with fewer than two outs
            // and an open base draws the infield in, and a runner on second with third empty draws
            // the outfield in.
            if (this.GameData.CurrentInning >= 7 && this.GameData.RunScoreDeltaForAttackTeam == 0)
            {
                if (this.GameData.OutCount < 2 && this.GameData.ThirdRunnerMember != null && this.GameData.AllRunnerMembers.Count < 3)
                {
                    this.GameData.InFielderDrawIn = true;
                }
                if (this.GameData.SecondRunnerMember != null && this.GameData.ThirdRunnerMember == null)
                {
                    this.GameData.OutFielderDrawIn = true;
                }
            }
        }

        #region チェンジ指示

        /// <summary>
        ///     チェンジ指示
        /// </summary>
        private void ChangeMember()
        {
            // 選手交代ビュー表示必要チェック
            if (this.GameData.ExistUserTeam && !EVManager.Instance.IsDebugMode)
            {
                // For a defending user team outside debug mode, three cases ask for the selection
                // view: a player who entered on offense now on the field, a pitcher change
                // proposed at a 0-0 count, and a limited pitcher who must go.
                if (!this.GameData.UserTeamOffenseOrDefense)
                {
                    if (this.GameData.CurrentDefenseTeam.CurrentPlayingMembers.Any(member => member.ChangedOffense))
                    {
                        this.NeedMemberSelectView = true;
                    }
                }

                if (!this.GameData.UserTeamOffenseOrDefense && this.GameData.StrikeCount == 0 && this.GameData.BallCount == 0)
                {
                    if (this.NeedChangingPitcher)
                    {
                        this.NeedMemberSelectView = true;
                    }
                }

                if (!this.GameData.UserTeamOffenseOrDefense && this.GameData.NeedChangingLimitedPitcher)
                {
                    this.NeedMemberSelectView = true;
                }
            }

            // チェンジ判定
            if (this.GameData.StrikeCount == 0 && this.GameData.BallCount == 0)
            {
                // Automatic changes happen only at a 0-0 count, before the first pitch to a
                // batter, and each of these methods skips the side the user controls.
                this.ChangeBatter();
                this.ChangeRunner();
                this.ChangePitcher();
                this.ChangeDefense();
            }
        }

        private GameMember GetNewPitcher()
        {
            // A limited pitcher must go at any count: the preferred sub pitcher, else the bench
            // player with the highest PitcherTotal, else null if the bench is empty.
            if (this.GameData.NeedChangingLimitedPitcher)
            {
                var subPitcher = this.GameData.CurrentDefenseTeam.GetSubPitcher();
                return subPitcher ?? this.GameData.CurrentDefenseTeam.CurrentSubMembers.OrderByDescending(m => m.PitcherTotal).FirstOrDefault();
            }

            // Otherwise a change is only considered at a 0-0 count and never for
            // NoChangeForPitcher.
            if (this.GameData.BallCount > 0 || this.GameData.StrikeCount > 0)
                return null;
            if (this.GameData.CurrentPitcher.UseKind == UseKind.NoChangeForPitcher)
                return null;
            // A pitcher with stamina at or above the threshold stays unless he entered on offense.
            if (this.GameData.CurrentPitcher.RemainingStaminaRasio >= Constants.ChangePitcherStamina && !this.GameData.CurrentPitcher.ChangedOffense)
                return null;

            var sub = this.GameData.CurrentDefenseTeam.GetSubPitcher();
            if (sub == null)
                return null;

            // With a lead of three or more, a real pitcher above the lead stamina threshold stays.
            if (this.GameData.CurrentPitcher.IsPitcher && this.GameData.RunScoreDeltaForAttackTeam <= -3 && this.GameData.CurrentPitcher.RemainingStaminaRasio >= Constants.ChangePitcherStaminaForLead)
            {
                return null;
            }

            var currentTotal = new GameMemberAbility(this.GameData.CurrentPitcher, this.GameData);
            var subTotal = new GameMemberAbility(sub, this.GameData);
            // Otherwise the sub takes over only when his stamina-adjusted total is strictly
            // higher.
            return currentTotal.PitcherTotalConsideringStamina < subTotal.PitcherTotalConsideringStamina ? sub : null;
        }

        /// <summary>
        ///     投手交代指示
        /// </summary>
        private void ChangePitcher()
        {
            //チェンジ中は動かない
            if (!EVManager.Instance.IsDebugMode && this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
            {
                return;
            }

            // Reached only for computer-controlled defense, or for either side in debug mode.
            var sub = this.GetNewPitcher();
            if (sub != null)
                this.GameData.CurrentDefenseTeam.ChangeMemberForPitcher(sub, this.GameData.CurrentInning);
        }

        /// <summary>
        ///     守備位置の指示
        /// </summary>
        private void ChangeDefense()
        {
            //チェンジ中は動かない
            if (!EVManager.Instance.IsDebugMode && this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
            {
                return;
            }

            // The filter is turned into a list before ChangeMember runs; each flagged player has
            // both flags cleared and is replaced only when the sub's defense at that position
            // beats his by at least DefenseChangeAbilityValue.
            foreach (var member in this.GameData.CurrentDefenseTeam.CurrentPlayingMembers.Where(m => m.ChangedOffense || m.ChangeFromPitcher).ToList())
            {
                member.ChangedOffense = false;
                member.ChangeFromPitcher = false;
                var changeMember = this.GameData.CurrentDefenseTeam.GetSubFielder(member.DefensePosition);
                if (changeMember != null)
                {
                    var currentValue = member.Player.FielderAbility.GetDefenseAbility(member.DefensePosition);
                    if (changeMember.Player.FielderAbility.GetDefenseAbility(member.DefensePosition) - currentValue >= Constants.DefenseChangeAbilityValue)
                        this.GameData.CurrentDefenseTeam.ChangeMember(member, changeMember, false, this.GameData.CurrentInning);
                }
            }
        }

        /// <summary>
        ///     打者交代指示
        /// </summary>
        private void ChangeBatter()
        {
            //チェンジ中は動かない
            if (!EVManager.Instance.IsDebugMode && this.GameData.ExistUserTeam && this.GameData.UserTeamOffenseOrDefense)
            {
                return;
            }

            // 終盤のみ代打を送る
            if (this.GameData.CurrentInning < 7)
            {
                return;
            }

            // The pinch-hitter god check comes before the lead and pool checks and draws from
            // CurrentSubMembers, not CurrentPinchHitters.
            if (this.ChangePinchHitterGod())
            {
                return;
            }

            // 攻撃リードしている場合代打しない
            if (this.GameData.RunScoreDeltaForAttackTeam >= 3)
            {
                return;
            }

            // 候補がいないから代えようがない
            var poolCount = this.GameData.CurrentAttackTeam.CurrentPinchHitters.Count;
            if (poolCount == 0)
            {
                return;
            }

            // 選手交代不能時は即終了
            if (!this.CanChangeForOffense(this.GameData.CurrentBatter))
            {
                return;
            }

            // Keeps pinch hitters in reserve: one for now, plus one for a weaker next batter with
            // at most one out, plus one for a weaker batter after that with no outs. Example: no
            // outs and both following batters weaker and changeable needs at least 3 in the pool.
            var spareBatters = 1; // 交代する選手以外でのバックアップ予定人数

            // ２回は対象になるだろう次打者
            if (this.GameData.OutCount <= 1 && this.GameData.NextBatter.BatterAbility < this.GameData.CurrentBatter.BatterAbility && this.CanChangeForOffense(this.GameData.NextBatter))
            {
                ++spareBatters;
            }

            // ３回は対象になるであろう次次打者
            if (this.GameData.OutCount == 0 && this.GameData.NextNextBatter.BatterAbility < this.GameData.CurrentBatter.BatterAbility && this.CanChangeForOffense(this.GameData.NextNextBatter))
            {
                ++spareBatters;
            }

            // とりあえず予定打席分は確保する。まだ少ない
            if (poolCount < spareBatters)
            {
                return;
            }

            // A change is made when behind from the ninth, behind with runners and at most one
            // out, or with a runner in scoring position, and only if the best candidate beats the
            // batter by BatterChangeAbilityValue.
            if (this.GameData.CurrentInning >= 9 && this.GameData.RunScoreDeltaForAttackTeam < 0 ||
                this.GameData.RunScoreDeltaForAttackTeam < 0 && this.GameData.OutCount <= 1 && this.GameData.AllRunnerMembers.Count > 0 || this.GameData.IsScoringPosition)
            {
                //ヒット打ちそうな奴と変える
                var member = this.GameData.CurrentAttackTeam.CurrentPinchHitters.OrderByDescending(m => m.BatterAbility).First();
                if (member.BatterAbility - this.GameData.CurrentBatter.BatterAbility >= Constants.BatterChangeAbilityValue)
                {
                    this.GameData.CurrentAttackTeam.ChangeMember(this.GameData.CurrentBatter, member, true, this.GameData.CurrentInning);
                }
            }
        }

        private bool ChangePinchHitterGod()
        {
            // 代打の神様を探す
            var member = this.GameData.CurrentAttackTeam.CurrentSubMembers.FirstOrDefault(m => m.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitterGod);
            // With no god on the bench, ChangeBatter continues with its normal rules.
            if (member == null)
            {
                return false;
            }


            // 7,8回
            if (this.GameData.CurrentInning == 7)
            {
                // In the seventh the god goes in only when behind, a home run would put the team
                // ahead, the bases are loaded, there is at least one out and the batter can be
                // replaced; the eighth needs two runners instead of three.
                if (
                     this.GameData.RunScoreDeltaForAttackTeam >= 0 ||
                     this.GameData.RunScoreDeltaForAttackTeamIfHomerun <= 0 ||
                     this.GameData.AllRunnerMembers.Count < 3 ||
                     this.GameData.OutCount == 0 ||
                     !this.CanChangeForOffense(this.GameData.CurrentBatter))
                {
                    return false;
                }
            }

            if (this.GameData.CurrentInning == 8)
            {
                if (
                    this.GameData.RunScoreDeltaForAttackTeam >= 0 ||
                    this.GameData.RunScoreDeltaForAttackTeamIfHomerun <= 0 ||
                    this.GameData.AllRunnerMembers.Count < 2 ||
                    this.GameData.OutCount == 0 ||
                    !this.CanChangeForOffense(this.GameData.CurrentBatter))
                {
                    return false;
                }
            }

            // 9回、延長
            if (this.GameData.CurrentInning >= 9 && this.GameData.IsCurrentInningTop && this.GameData.RunScoreDeltaForAttackTeam >= 0)
            {
                // In a top half from the ninth when not behind, the god is held back with the
                // bases empty if the next batter (0 or 1 out) or the one after (0 out) could be
                // replaced instead, and when the current batter cannot be replaced at pitcher or
                // catcher.
                if (
                    (this.GameData.OutCount == 0 && this.GameData.AllRunnerMembers.Count == 0 && this.CanChangeForOffenseAtPitcherOrCatcher(this.GameData.NextBatter)) ||
                    (this.GameData.OutCount == 0 && this.GameData.AllRunnerMembers.Count == 0 && this.CanChangeForOffenseAtPitcherOrCatcher(this.GameData.NextNextBatter)) ||
                    (this.GameData.OutCount == 1 && this.GameData.AllRunnerMembers.Count == 0 && this.CanChangeForOffenseAtPitcherOrCatcher(this.GameData.NextBatter)) ||
                    !this.CanChangeForOffenseAtPitcherOrCatcher(this.GameData.CurrentBatter)
                   )
                {
                    return false;
                }
            }

            // 裏、同点で交代できない場合は代えない
            if (this.GameData.CurrentInning >= 9 && !this.GameData.IsCurrentInningTop && this.GameData.RunScoreDeltaForAttackTeam == 0 && !this.CanChangeForOffense(this.GameData.CurrentBatter))
            {
                return false;
            }

            // ビハインド時の攻撃
            if (this.GameData.CurrentInning >= 9 && this.GameData.RunScoreDeltaForAttackTeam < 0)
            {
                // nThirdRunner is 2 with a runner on first, else 1. The god is held back when outs
                // plus that value is below 3 and a home run would not take the lead, or when even
                // a home run leaves the team behind. Example: one out with a runner on first gives
                // 3, so the first test passes.
                int nThirdRunner = this.GameData.FirstRunnerMember != null ? 2 : 1;

                if ((this.GameData.OutCount + nThirdRunner < 3 && this.GameData.RunScoreDeltaForAttackTeamIfHomerun <= 0) ||
                    this.GameData.RunScoreDeltaForAttackTeamIfHomerun < 0)
                {
                    return false;
                }

                if (this.GameData.IsCurrentInningTop && this.GameData.OutCount == 0 && !this.CanChangeForOffenseAtPitcherOrCatcher(this.GameData.CurrentBatter))
                {
                    return false;
                }
            }

            // Any situation not rejected above sends the god in.
            this.GameData.CurrentAttackTeam.ChangeMember(this.GameData.CurrentBatter, member, true, this.GameData.CurrentInning);

            return true;
        }

        /// <summary>
        ///     代走指示
        /// </summary>
        private void ChangeRunner()
        {
            //チェンジ中は動かない
            if (!EVManager.Instance.IsDebugMode && this.GameData.ExistUserTeam && this.GameData.UserTeamOffenseOrDefense)
            {
                return;
            }

            //後半回のみ行う
            if (this.GameData.CurrentInning < 7)
            {
                return;
            }

            //ランナーがいないなら対象なし
            var numRunner = this.GameData.AllRunnerMembers.Count;
            if (numRunner == 0)
            {
                return;
            }

            //リード時は対象なし
            if (this.GameData.RunScoreDeltaForAttackTeam > 0)
            {
                return;
            }

            //候補者がいない場合
            if (this.GameData.CurrentAttackTeam.CurrentPinchRunners.Count == 0) 
            {
                return;
            }

            // runScoreDelta is the runners on base plus the run delta; a negative value means the
            // deficit is larger than the number of runners.
            var runScoreDelta = numRunner + this.GameData.RunScoreDeltaForAttackTeam;
            if (runScoreDelta < 0)
            {
                return;
            }

            GameMember changedMember;
            // Choice of runner: the only one, else by runScoreDelta: 0 the last entry of
            // AllRunnerMembers, 1 the entry at Count - 2, 2 or 3 the first entry, 4 or more no
            // change. Example: down one with two runners gives 1, index 0.
            if (this.GameData.AllRunnerMembers.Count == 1)
            {
                //単独ランナー
                changedMember = this.GameData.AllRunnerMembers[0];
            }
            else if (runScoreDelta == 0)
            {
                changedMember = this.GameData.AllRunnerMembers[this.GameData.AllRunnerMembers.Count - 1];
            }
            else if (runScoreDelta == 1)
            {
                changedMember = this.GameData.AllRunnerMembers[this.GameData.AllRunnerMembers.Count - 2];
            }
            else if (runScoreDelta == 2)
            {
                changedMember = this.GameData.AllRunnerMembers[0];
            }
            else if (runScoreDelta == 3)
            {
                changedMember = this.GameData.AllRunnerMembers[0];
            }
            else
            {
                //四点差では変えない
                return;
            }
            if (!this.CanChangeForOffense(changedMember))
            {
                //選手交代不能
                return;
            }

            // Before the ninth or in a tie, a runner on third, on second with third occupied, or
            // on first with second occupied is left in.
            if (this.GameData.CurrentInning < 9 || this.GameData.RunScoreDeltaForAttackTeam == 0)
            {
                // 本塁を目指すには中途半端なランナーは変えない
                if (changedMember == this.GameData.ThirdRunnerMember || changedMember == this.GameData.SecondRunnerMember && this.GameData.ThirdRunnerMember != null || changedMember == this.GameData.FirstRunnerMember && this.GameData.SecondRunnerMember != null)
                {
                    return;
                }
            }

            var member = this.GameData.CurrentAttackTeam.CurrentPinchRunners.OrderByDescending(m => m.RunnerAbility).First();
            // The pinch runner with the highest RunnerAbility must beat him by
            // RunnerChangeAbilityValue.
            if (member.RunnerAbility - changedMember.RunnerAbility >= Constants.RunnerChangeAbilityValue)
            {
                this.GameData.CurrentAttackTeam.ChangeMember(changedMember, member, true, this.GameData.CurrentInning);
            }
        }

        private bool CanChangeForOffense(GameMember targetMember)
        {
            // NoChange players are never replaced.
            if (targetMember.UseKind == UseKind.NoChange)
            {
                return false;
            }

            // Before the ninth or when not behind, a highest-grade player whose InitialAbility is
            // D stays in.
            if (this.GameData.CurrentInning < 9 || this.GameData.RunScoreDeltaForAttackTeam >= 0)
            {
                if (targetMember.Player.InitialAbility == InitialAbility.D && targetMember.Player.IsHighestGrade)
                {
                    return false;
                }
            }

            // A player with Run above 24 and Wisdom 14 or more is never replaced.
            if (targetMember.Run > 24 && targetMember.Wisdom >= 14)
            {
                return false;
            }

            if (!this.CanChangeForOffenseAtPitcherOrCatcher(targetMember))
            {
                return false;
            }

            return true;
        }

        private bool CanChangeForOffenseAtPitcherOrCatcher(GameMember targetMember)
        {
            //投手は変えない
            if (targetMember.IsCurrentPitcher)
            {
                // The current pitcher can be replaced only if a sub pitcher exists and is no more
                // than PitcherChangeAbilityValue worse.
                if (this.GameData.CurrentAttackTeam.GetSubPitcher() == null)
                {
                    return false;
                }

                var sub = this.GameData.CurrentAttackTeam.GetSubPitcher();
                var current = new GameMemberAbility(targetMember, this.GameData);
                var nextMember = new GameMemberAbility(sub, this.GameData);
                if (current.PitcherTotalConsideringStamina - nextMember.PitcherTotalConsideringStamina > Constants.PitcherChangeAbilityValue)
                {
                    return false;
                }
            }

            //キャッチャー
            if (targetMember.IsCurrentCatcher)
            {
                var sub = this.GameData.CurrentAttackTeam.GetSubFielder(DefensePosition.Catcher);
                // The catcher's ability counts at most 15; with no sub catcher the lifted null
                // comparison is false and the change is allowed.
                var cabi = Math.Min(targetMember.CatcherAbility, 15);
                if (cabi - sub?.CatcherAbility > Constants.CatcherChangeAbilityValue)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion チェンジ指示

        #region GameMode

        private void ChangeGameMode()
        {
            // Reset first, so only the final normal-mode check can set it again.
            this.IsTurningPoint = false;

            // デバッグモードなら解説はでない
            if (EVManager.Instance.IsDebugMode || Constants.IsDebugValidationMode)
            {
                // 代打の神様以外
                if (this.GameData.CurrentBatter.Player.FielderAbility.SpecialFielderAbility != SpecialFielderAbility.PinchHitterGod || !this.GameData.CurrentBatter.IsPinchHitter)
                {
                    // In debug or validation mode everything runs fast except a pinch-hitter god
                    // at bat, who falls through to the normal rules.
                    this.HighSpeedGameMode = true;
                    return;
                }
            }

            if (AlwaysHighSpeedGameMode)
            {
                this.HighSpeedGameMode = true;
                return;
            }

            // チーム力差のある試合は観戦する
            var hardGameHandicap = false;
            if (this.GameData.ExistUserTeam && EVManager.Instance.SeasonCount >= 2)
            {
                // Example: user team Total 11 gives min 8, so a computer team with Total 7 marks a
                // hard game; below Total 8, or before the second season, it never applies.
                var min = 0.0;
                if (this.GameData.UserTeamSetting.Total >= 8)
                {
                    min = 6;
                }
                if (this.GameData.UserTeamSetting.Total >= 10)
                {
                    min = 8;
                }
                if (this.GameData.UserTeamSetting.Total >= 12)
                {
                    min = 10;
                }

                if (this.GameData.ComTeamSetting.Total < min)
                {
                    hardGameHandicap = true; // 困難なゲーム(ユーザーが頑張る)
                }
            }

            // Each rule below turns normal viewing on or off, and the last rule applied wins.
            var highSpeedMode = true;

            // The first inning with the user batting is shown unless the game is hard or the user
            // leads by 3 or more.
            if (this.GameData.CurrentInning == 1 && this.GameData.ExistUserTeam && this.GameData.UserTeamOffenseOrDefense && !hardGameHandicap && this.GameData.RunScoreDeltaForUser < 3)
            {
                highSpeedMode = false;
            }

            // The last inning is always shown with a user team; between computer teams only the
            // top half of a tied game with empty bases stays fast.
            if (this.GameData.IsLastInning)
            {
                if (this.GameData.ExistUserTeam)
                {
                    highSpeedMode = false;
                }
                else
                {
                    if (!this.GameData.IsCurrentInningTop || this.GameData.RunScoreDelta != 0 || this.GameData.AllRunnerMembers.Count != 0)
                    {
                        highSpeedMode = false;
                    }
                }
            }

            //ランナーがいてタイムリーの影響度が大きい回なら解説
            var runner = 0;
            // Pressure points: a runner on first counts only from the seventh, second and third
            // always count, and two or more runners add one. Example: seventh inning, runners on
            // first and second gives 3.
            if (this.GameData.FirstRunnerMember != null && this.GameData.CurrentInning >= 7)
            {
                runner++;
            }
            if (this.GameData.SecondRunnerMember != null)
            {
                runner++;
            }
            if (this.GameData.ThirdRunnerMember != null)
            {
                runner++;
            }
            if (this.GameData.AllRunnerMembers.Count >= 2)
            {
                runner++;
            }

            //好選手打席
            if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
            {
                // While the user defends, a batter whose name starts with one of the listed
                // prefixes adds a point; lower or equal SchoolGradeKind values extend the list.
                var gooduser = new List<string>
                {
                    "ユーザー01",
                    "ユーザー02"
                };
                if (EVManager.Instance.SchoolGradeKind <= SchoolGradeKind.MiddleRank)
                {
                    gooduser.Add("ユーザー03");
                    gooduser.Add("ユーザー04");
                    gooduser.Add("ユーザー05");
                    gooduser.Add("ユーザー06");
                    gooduser.Add("ユーザー07");
                    gooduser.Add("ユーザー08");
                }
                if (EVManager.Instance.SchoolGradeKind <= SchoolGradeKind.Modestly)
                {
                    gooduser.Add("ユーザー09");
                    gooduser.Add("ユーザー10");
                    gooduser.Add("ユーザー11");
                }

                if (gooduser.Any(name => this.GameData.CurrentBatter.Name.StartsWith(name)))
                {
                    runner++;
                }


                // 魔王(実力)
                if (this.GameData.CurrentAttackTeam.TeamNumber == TeamNumber.s021 && !EVManager.Instance.MatchUpTeamNumbers.Any(n => n == TeamNumber.s021))
                {
                    // Team s021 batting in the first inning is shown when it is not in
                    // MatchUpTeamNumbers and SchoolGradeKind is at most Modestly.
                    if (EVManager.Instance.SchoolGradeKind <= SchoolGradeKind.Modestly)
                    {
                        if (this.GameData.CurrentInning == 1)
                        {
                            highSpeedMode = false;
                        }
                    }
                }
            }

            if (runner > 0)
            {
                // With pressure and the user batting: through the third it needs not leading, two
                // points and no hard game; fourth to sixth a close score, or a wider one with two
                // points; from the seventh a delta of 2 or less.
                if (this.GameData.ExistUserTeam && this.GameData.UserTeamOffenseOrDefense)
                {
                    //ユーザー攻撃
                    if (this.GameData.CurrentInning <= 3)
                    {
                        if (this.GameData.RunScoreDeltaForAttackTeam <= 0 && runner >= 2 && !hardGameHandicap)
                        {
                            highSpeedMode = false; //盛り上がるシーン
                        }
                    }
                    else if (this.GameData.CurrentInning <= 6)
                    {
                        if (this.GameData.RunScoreDeltaForAttackTeam >= -2 && this.GameData.RunScoreDeltaForAttackTeam <= 1)
                        {
                            highSpeedMode = false; //接戦
                        }
                        else if ((this.GameData.RunScoreDeltaForAttackTeam <= -3 || this.GameData.RunScoreDeltaForAttackTeam == 2) && runner >= 2)
                        {
                            highSpeedMode = false; //ビハインド
                        }
                    }
                    else
                    {
                        if (this.GameData.RunScoreDeltaForAttackTeam <= 2)
                        {
                            highSpeedMode = false; //ビハインド
                        }
                    }
                }
                else if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
                {
                    // With the user defending, delta is the user's lead adjusted by inning (+2
                    // early, +1 mid-game for a hard game once the user has 2 runs, -1 late), and
                    // the scene is shown when pressure exceeds it. Example: user up 3 in the
                    // second gives 5, so 6 points are needed.
                    var delta = this.GameData.RunScoreDeltaForUser;
                    if (this.GameData.CurrentInning <= 3)
                    {
                        delta += 2; //序盤
                    }
                    else if (this.GameData.CurrentInning <= 6)
                    {
                        if (this.GameData.UserTeamRunScore >= 2)
                        {
                            if (hardGameHandicap)
                            {
                                delta += 1; //高難度は見る
                            }
                        }
                    }
                    else
                    {
                        // 終盤は見ない
                        delta -= 1;
                    }
                    if (runner > delta)
                    {
                        highSpeedMode = false; //ビハインド
                    }
                }
                else
                {
                    //CPU vs CPU　もしくはユーザーが存在しない
                    if (this.GameData.CurrentInning > 3)
                    {
                        // Between computer teams the first three innings stay fast; later the same
                        // close-score rules as the user-batting case apply.
                        if (this.GameData.CurrentInning <= 6)
                        {
                            if (this.GameData.RunScoreDeltaForAttackTeam >= -2 && this.GameData.RunScoreDeltaForAttackTeam <= 1)
                            {
                                highSpeedMode = false; //接戦
                            }
                            else if ((this.GameData.RunScoreDeltaForAttackTeam <= -3 || this.GameData.RunScoreDeltaForAttackTeam == 2) && runner >= 2)
                            {
                                highSpeedMode = false; //ビハインド
                            }
                        }
                        else
                        {
                            if (this.GameData.RunScoreDeltaForAttackTeam <= 2)
                            {
                                highSpeedMode = false; //ビハインド
                            }
                        }
                    }
                }
            }

            // From the seventh, a batting user side with at most one run and not ahead is always
            // shown.
            if (this.GameData.ExistUserTeam && this.GameData.UserTeamOffenseOrDefense && this.GameData.UserTeamRunScore <= 1 && this.GameData.RunScoreDeltaForUser <= 0 && this.GameData.CurrentInning >= 7)
            {
                //ユーザー攻撃0-1点リードビハインド
                highSpeedMode = false;
            }

            //解説が発生しない条件
            if (this.GameData.ExistUserTeam)
            {
                // Big-margin rules come after the ones above and override them; pressure points
                // count toward the trailing side. Example: a user up 6 while defending with 2
                // points gives 4, not fast; a user down 8 while batting with 1 point gives -7,
                // fast before the ninth.
                var margin = this.GameData.RunScoreDeltaForUser;
                if (margin > 0 && !this.GameData.UserTeamOffenseOrDefense)
                {
                    margin -= runner; //リード点を減算
                }
                if (margin < 0 && this.GameData.UserTeamOffenseOrDefense)
                {
                    margin += runner;
                }
                if (margin <= -6 && this.GameData.CurrentInning < 9 || margin >= 5) //大差なら
                {
                    highSpeedMode = true; //接戦になるまで見ない(その条件を下に手で書いてしまうと保守管理が効かないのでこの場所に配置。判断理由が不明瞭なのが悩みどころではある
                }
            }
            else
            {
                // Without a user team only a trailing attack gets the pressure credit, then a gap
                // of 5 either way is fast.
                var margin = this.GameData.RunScoreDeltaForAttackTeam;
                if (margin < 0)
                {
                    margin += runner;
                }
                if (Math.Abs(margin) >= 5) //大差なら
                {
                    highSpeedMode = true; //いろいろゲーム中で接戦になるまで見ない(その条件を下に手で書いてしまうと保守管理が効かないのでこの場所に配置。判断理由が不明瞭なのが悩みどころではある
                }
            }

            // In a top half from the ninth, an attack leading by 5 or more is always fast.
            if (this.GameData.CurrentInning >= 9 && this.GameData.IsCurrentInningTop && this.GameData.RunScoreDeltaForAttackTeam >= 5)
            {
                highSpeedMode = true;
            }

            //満塁
            if (this.GameData.CurrentBatter.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.FullBase && this.GameData.AllRunnerMembers.Count == 3)
            {
                // These last rules override every margin rule: a FullBase batter with the bases
                // loaded, a pinch-hitter god pinch hitting, and the debug flag all force normal
                // mode.
                highSpeedMode = false;
            }

            //代打の神様
            if (this.GameData.CurrentBatter.Player.FielderAbility.SpecialFielderAbility == SpecialFielderAbility.PinchHitterGod && this.GameData.CurrentBatter.IsPinchHitter)
            {
                highSpeedMode = false;
            }

            //ゲーム中のデバッグ指定
            if (this.NormalGameModeForDebug)
            {
                highSpeedMode = false;
            }

            this.HighSpeedGameMode = highSpeedMode;


            // Turning-point evaluation happens only in normal mode.
            if (this.HighSpeedGameMode)
            {
                return;
            }
            // 解説状態での詳細データ確認
            if (this.GameData.IsTurningPointCondition && this.GameData.CurrentInning <= 9)
            {
                this.IsTurningPoint = true;
            }
        }

        #endregion GameMode

        #region Simulation

        private void SetSimulationResult()
        {
            // Bunt and squeeze are simulated only when GameData allows them, so their flags are
            // left unchanged otherwise; safety bunt is always simulated.
            if (Constants.IsDebugValidationMode)
            {
                return;
            }
            if (this.GameData.CanBunt)
            {
                this.GameData.UnableBuntBySimulation = this.UnableBuntBySimulation(BattingSwingKind.Bunt);
            }
            if (this.GameData.CanSqueeze)
            {
                this.GameData.UnableSqueezeBySimulation = this.UnableBuntBySimulation(BattingSwingKind.Squeeze);
            }
            this.GameData.UnableSafetyBuntBySimulation = this.UnableBuntBySimulation(BattingSwingKind.SafetyBunt);
        }

        public void SetSimulationResultForDebug()
        {
            // Runs all three regardless of CanBunt, CanSqueeze and the validation mode.
            this.GameData.UnableBuntBySimulation = this.UnableBuntBySimulation(BattingSwingKind.Bunt);
            this.GameData.UnableSqueezeBySimulation = this.UnableBuntBySimulation(BattingSwingKind.Squeeze);
            this.GameData.UnableSafetyBuntBySimulation = this.UnableBuntBySimulation(BattingSwingKind.SafetyBunt);
        }

        #endregion Simulation

        #endregion メソッド
    }
}
