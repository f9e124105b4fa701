/*
 * Simulates one defensive play a second at a time, for a batted ball, a pass ball or a steal. The
 * ball is traced across the field, fielders run to a predicted catch point or to the base they
 * cover, the fielder holding the ball picks a base and throws, and runners advance, hold or run
 * back, with outs, runs, errors and the batting result written into the shared GameData. A caller
 * runs ContinueDefenseAction in a loop. The first call, made while GameData.DefenseTermKind is
 * Finished, only sets the play up, and each later call advances the defense, then the runners,
 * then both clocks, until the phase returns to Finished. DefenseTermKind serves as the state
 * machine: ChasingBall leads to KeepingBall, then TurningforThrow or Throwing, then ReadyingTouch
 * or WaitingRunner, and back to KeepingBall or Finished. UpdateBattingResult and ApplyStealResult
 * record the outcome afterwards.
 */
namespace Model.Game
{
	using Common;
	using Data;
	using Enum;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Holds the per-play state that is not kept in GameData: the chosen catcher, throw, error,
	/// fly-out and base-cover data. Events report each step to the presentation layer.
	/// </summary>
	public class DefenseActionManager
	{
		/// <summary>
		/// Shared game state: fielder and ball positions, runner statuses, counts and both clocks
		/// all live here, and most methods read and write it directly.
		/// </summary>
		private GameData GameData { get; set; }
		/// <summary>
		/// DefenseTermPassedSecond at the moment SetFoul ran; UpdateFinishStatus lets a foul play
		/// run for FoulSeeTime seconds past this value before ending it.
		/// </summary>
		private int FoulFixTime { get; set; }
		/// <summary>
		/// AllDefensePassedSecond when a runner last came to a stop; a throwing phase with every
		/// runner stopped ends FoulSeeTime seconds after this.
		/// </summary>
		private int LastRunnerStopTime { get; set; }

		/// <summary>
		/// The throw fields are all written together by ExecuteThrow, and MoveThrowBall reads them
		/// to move the ball along a straight line from start to target.
		/// </summary>
		private DefensePosition ThrowPosition { get; set; }
		private MPoint ThrowStartPoint { get; set; }
		private MPoint ThrowTargetPoint { get; set; }
		/// <summary>
		/// Base chosen by DecideThrowBase: 1 to 3 for the bases and 4 for home, the same numbering
		/// as GetBasePoint and the base-cover dictionaries.
		/// </summary>
		private int ThrowTargetBase { get; set; }
		/// <summary>
		/// Length of the current throw in seconds; GetThrowBallReachTime returns at least 1, so the
		/// division in MoveThrowBall never has a zero divisor.
		/// </summary>
		private int ThrowReachTime { get; set; }

		/// <summary>
		/// Fielder picked by SetDefenseCombination to field the ball. It selects who covers which
		/// base, and its enum name begins the batting result string.
		/// </summary>
		private DefensePosition CatchPosition { get; set; }
		private MPoint CatchPoint { get; set; }
		/// <summary>
		/// True only when a fielder can reach the landing point before the ball drops and the ball
		/// does not clear the fence.
		/// </summary>
		private bool CanCatchFly { get; set; }
		/// <summary>
		/// Set when GetThrowTargetBase throws home on a late runner; SetBattingResultOnBase then
		/// records an Error instead of a hit, unless the game has already ended.
		/// </summary>
		private bool IsFieldersChoice { get; set; }
		private bool IsError { get; set; }
		/// <summary>
		/// Error state. ErrorTime is the CatchTime of the missed catch, and GetStiffSecond counts
		/// the erring fielder's recovery from it.
		/// </summary>
		private DefensePosition ErrorPosition { get; set; }
		private int ErrorTime { get; set; }
		/// <summary>
		/// True when the error came on a ball that would otherwise have been an out (a catchable
		/// fly or an infielder's play); the result then becomes Error and the RBI count is cleared.
		/// </summary>
		private bool IsErrorOnOut { get; set; }
		/// <summary>
		/// Slack between the first second a fielder can reach the drop point and the drop itself,
		/// DropTime minus that second; for example DropTime 40 with the first reach at 25 gives 15.
		/// </summary>
		private int MoveDropPointDeltaTime { get; set; }
		/// <summary>
		/// Predicted landing point of a fly; fielders who neither field the ball nor cover a base
		/// run toward it while the ball is in the air.
		/// </summary>
		private MPoint DropPoint { get; set; }
		/// <summary>
		/// Set when the ball is caught at exactly DropTime, so the batter is out on the fly.
		/// </summary>
		private bool CurrentFlyOut { get; set; }
		/// <summary>
		/// Outs made during this play; CurrentBatterForceOutCount counts only non-fly outs at the
		/// runner's own base or the next one, and two of them make a GetTwo result.
		/// </summary>
		private int CurrentBatterOutCount { get; set; }
		private int CurrentBatterForceOutCount { get; set; }
		/// <summary>
		/// False for pass balls and for steal-only plays; in that case no batter runner is created
		/// and the bunt or gamble run rules do not apply.
		/// </summary>
		private bool IsBattedBallMode { get; set; }

		/// <summary>
		/// Maps base 1 to 4 (4 is home) to the covering fielder, and to the seconds left before
		/// that fielder stands on the base; both are filled by SetBaseCoverPosition(BattedBall).
		/// </summary>
		private Dictionary<int, DefensePosition> BaseCoverPosition { get; }
		private Dictionary<int, int> BaseCoverRemainingTime { get; }
		/// <summary>
		/// Steal-only play: the catcher starts with the ball and the throw decision is made at
		/// once.
		/// </summary>
		private bool IsStealMode { get; set; }
		/// <summary>
		/// Number of bases the batter runner has passed, copied on each arrival; it picks Hit,
		/// Double, Triple or Homerun when the batter's status is gone by result time.
		/// </summary>
		private int BatterReachingBase { get; set; }

		/// <summary>
		/// Each event is raised through a null-conditional call, so the play runs whether or not
		/// anything has subscribed.
		/// </summary>
		public event NoParameterVoidDelegate AddedRunScore;
		public event NoParameterVoidDelegate PassedDefenseTerm;
		public event NoParameterVoidDelegate ReflectedFence;
		/// <summary>
		/// The argument is true when a runner is judged safe (ReadyTouchOut, UpdateByThrowFinish)
		/// and false when SetOutRunner records an out.
		/// </summary>
		public event Action<bool> JudgedSafeOrOut;
		public event NoParameterVoidDelegate OccurError;
		public event NoParameterVoidDelegate OccurFoul;
		public event Action<MPoint> CatchBall;
		public event NoParameterVoidDelegate ThrowBall;
		public event NoParameterVoidDelegate TurnForThrow;
		public event NoParameterVoidDelegate OccurHomeRun;
		public event Action<CheeringKind> ShowCheeringMessage;

		public bool IsFoul { get; set; }
		public bool IsThreeBuntFail { get; set; }
		/// <summary>
		/// Second, on the phase clock, at which the chosen fielder fields the ball; it also scales
		/// the baselines in JudgeThrowForOut and JudgeCorrectRun.
		/// </summary>
		public int CatchTime { get; set; }
		/// <summary>
		/// True when any runner has gone past his starting base (OverBaseCount greater than
		/// RunnerNumber, e.g. 2 against 1) or this play has produced at least one out.
		/// </summary>
		public bool HasChangeForRunner => this.GameData.AllRunnerStatus.Any(r => r.OverBaseCount > r.RunnerNumber) || this.CurrentBatterOutCount > 0;

		/// <summary>
		/// The phase starts as Finished so that the first ContinueDefenseAction call sets up a
		/// play. The base-cover dictionaries stay empty until a play is set up, so IsBaseCover and
		/// GetBaseCoverPosition throw on missing keys before then.
		/// </summary>
		public DefenseActionManager(GameData gameData)
		{
			this.GameData = gameData;
			this.GameData.DefenseTermKind = DefenseTermKind.Finished;

			this.BaseCoverPosition = new Dictionary<int, DefensePosition>();
			this.BaseCoverRemainingTime = new Dictionary<int, int>();
			this.InitializeDefensePosition();
		}

		/// <summary>
		/// Advances the play by one second and returns true once the play has ended. The call that
		/// finds the phase Finished only sets the new play up and returns false.
		/// </summary>
		public bool ContinueDefenseAction(bool isOnlySteal)
		{
			// Read for every kind of play, since InitializeDefenseAction uses its pass-ball, drop
			// and direction data even for steals.
			BattedBall battedBall = this.GameData.LatestPitchingBallResult.BattedBall;
			if (this.GameData.DefenseTermKind == DefenseTermKind.Finished)
			{
				this.InitializeDefenseAction(battedBall, isOnlySteal);
				// The early scoring cheer applies only when there is no user team or the user team
				// is batting.
				if (!this.GameData.ExistUserTeam || this.GameData.UserTeamOffenseOrDefense)
				{
					// With a runner on third and a fair ball, not a home run, that an outfielder
					// must field after it lands, the run looks certain. If every runner is
					// predicted to reach his next base and the first entry's final target is home
					// (4), the cheer fires before the run actually scores.
					if (this.GameData.ThirdRunnerMember != null && this.CatchPosition.IsOutFielder() && !this.CanCatchFly && !battedBall.IsFoulDirection && !battedBall.IsHomeRun)
					{
						if (!this.GameData.AllRunnerStatus.Any(r => !r.CanReachNextBase) && this.GameData.AllRunnerStatus.First().FinalTargetBase == 4)
							this.SetCheeringByAddScore();
					}
				}

				// The setup call still raises PassedDefenseTerm, but neither clock moves.
				this.PassedDefenseTerm?.Invoke();
				return false;
			}

			// The defense moves before the runners, so a throw that arrives on this tick is judged
			// against runner times not yet reduced for the tick.
			this.ContinueDefense(battedBall);
			this.ContinueRun();

			// AllDefensePassedSecond spans the whole play and was zeroed in
			// InitializeDefenseAction; stiffness and stop times are measured on it.
			this.GameData.AllDefensePassedSecond++;
			this.GameData.DefenseTermPassedSecond++;

			// Runs after both moves so that outs and stops made on this tick can end the play.
			this.UpdateFinishStatus();

			this.PassedDefenseTerm?.Invoke();
			return (this.GameData.DefenseTermKind == DefenseTermKind.Finished);
		}

		/// <summary>
		/// Called after the play. It sets the batting result for batted balls, then marks a
		/// sacrifice and rewrites the base occupants.
		/// </summary>
		public void UpdateBattingResult()
		{
			if (this.GameData.LatestPitchingBallResult.PitchingBallResultKind == PitchingBallResultKind.BattingBall)
				this.SetBattingResultOnBase();

			// A sacrifice is a ground ball that is not already a sacrifice bunt, with runners on
			// base, no runner lost, no runner still on his starting base, and no batter runner
			// status left. If AllRunnerStatus holds only a runner who went from first (1) to
			// second (2), the counts are 1 == 1 + 0 and 1 differs from 2.
			bool isSacrificeBatting =
				this.GameData.LatestBattingResult != BattingResultKind.SacrificeBunt &&
				!this.GameData.LatestPitchingBallResult.BattedBall.IsFly &&
				this.GameData.AllRunnerMembers.Count > 0 &&
				this.GameData.AllRunnerMembers.Count == this.GameData.AllRunnerStatus.Count + this.GameData.LatestRibby &&
				this.GameData.AllRunnerStatus.Count(r => r.RunnerNumber == r.OverBaseCount) == 0 &&
				this.GameData.BatterRunnerStatus == null;

			this.GameData.LatestSacrificeBatting = isSacrificeBatting;

			// Rewrites the first, second and third runner members, so it runs after the checks
			// above that count AllRunnerMembers.
			this.UpdateAllRunnerMember();
		}

		public void UpdateAllRunnerMember()
		{
			this.UpdateAllRunnerMemberInternal();
		}

		/// <summary>
		/// Counts a steal attempt only in steal mode and only when the runner on third was not the
		/// one stealing; the attempt succeeds when this play produced no out.
		/// </summary>
		public void ApplyStealResult()
		{
			if (this.IsStealMode)
			{
				if (!this.GameData.LatestPitchingBallResult.ThirdRunnerSteal)
				{
					bool success = (this.CurrentBatterOutCount == 0);
					this.GameData.AddStealCount(success);
				}
			}
		}

		/// <summary>
		/// Ends the game in two cases: a lead of at least 10 for the bottom team during a bottom
		/// half before LastInning, or any bottom-team lead during a bottom half from LastInning on.
		/// For example, bottom half before LastInning at 12 to 2 returns true.
		/// </summary>
		public bool IsEndGame()
		{
			if (this.GameData.CurrentInning < Constants.LastInning &&
				!this.GameData.IsCurrentInningTop &&
				this.GameData.BottomTeamRunScore - this.GameData.TopTeamRunScore >= 10)
			{
				return true;
			}

			if (this.GameData.CurrentInning >= Constants.LastInning &&
				!this.GameData.IsCurrentInningTop &&
				this.GameData.TopTeamRunScore < this.GameData.BottomTeamRunScore)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Runs the full play setup without starting the play, so the predicates below can read the
		/// predicted catcher and runner decisions. It throws unless no play is running and puts the
		/// phase back to Finished, so the next ContinueDefenseAction sets the play up again.
		/// </summary>
		public void SetInitializeData()
		{
			if (this.GameData.DefenseTermKind != DefenseTermKind.Finished)
				throw new Exception("GameData.DefenseTermKind != DefenseTermKind.Finished");

			BattedBall battedBall = this.GameData.LatestPitchingBallResult.BattedBall;
			this.InitializeDefenseAction(battedBall, false);
			this.GameData.DefenseTermKind = DefenseTermKind.Finished;
		}

		/// <summary>
		/// True for a home run, checked before any setup, or for a ball no one can catch on the fly
		/// that an outfielder will field.
		/// </summary>
		public bool IsCutInBattedBall()
		{
			if (this.GameData.LatestPitchingBallResult.BattedBall.IsHomeRun)
				return true;

			this.SetInitializeData();

			return !this.CanCatchFly && this.CatchPosition.IsOutFielder();
		}

		/// <summary>
		/// True when every runner status with RunnerNumber above zero is predicted to reach its
		/// next base; statuses numbered zero or below are not checked.
		/// </summary>
		public bool CanBuntBattedBall()
		{
			Assertion.Assert(this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Bunt, "GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Bunt");

			this.SetInitializeData();

			return !this.GameData.AllRunnerStatus.Any(r => !r.CanReachNextBase && r.RunnerNumber > 0);
		}

		/// <summary>
		/// No runner on third means the squeeze cannot work; otherwise the answer is that runner's
		/// predicted CanReachNextBase.
		/// </summary>
		public bool CanSqueezeBattedBall()
		{
			Assertion.Assert(this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Squeeze, "GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Squeeze");

			if (this.GameData.ThirdRunnerMember == null)
				return false;

			this.SetInitializeData();

			return (this.GameData.ThirdRunnerStatus.CanReachNextBase);
		}

		/// <summary>
		/// Unlike CanBuntBattedBall, every runner status counts here, whatever its RunnerNumber.
		/// </summary>
		public bool CanSafetyBuntBattedBall()
		{
			Assertion.Assert(this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.SafetyBunt, "GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.SafetyBunt");

			this.SetInitializeData();

			return !this.GameData.AllRunnerStatus.Any(r => !r.CanReachNextBase);
		}

		/// <summary>
		/// Flies a ball from the origin (0,0) in fly mode for DropTime + 1 steps to decide whether
		/// it clears the fence, then writes IsHomeRun and the flight distance. Grounders (DropTime
		/// of zero or less) and foul directions return early and leave both fields as they were.
		/// </summary>
		public static void SetIsHomeRun(BattedBall battedBall)
		{
			if (battedBall.DropTime <= 0 || battedBall.IsFoulDirection)
				return;

			bool isFenceOver = false;
			double ballSpeed = battedBall.Speed;
			MPoint ballPoint = new MPoint(0.0, 0.0);
			for (int passedSecond = 0; passedSecond < battedBall.DropTime + 1; passedSecond++)
			{
				// SideDirection is in degrees from the Y axis, with positive values toward the X
				// side; at 30 degrees and speed 2 the step is (1.0, 1.732).
				Vector vector = new Vector(ballSpeed * Math.Sin(battedBall.SideDirection * Math.PI / 180), ballSpeed * Math.Cos(battedBall.SideDirection * Math.PI / 180));
				// isFenceOver is overwritten on every step, so the flag from the last step
				// decides.
				ballPoint = DefenseActionManager.ChangePointByFence(ballPoint, vector, true, out bool fenseReflect, out isFenceOver);
				ballSpeed = DefenseActionManager.GetBallSpeed(true, passedSecond, ballPoint, ballSpeed);
			}

			battedBall.IsHomeRun = (!battedBall.IsFoulDirection && isFenceOver);
			// Distance is measured from (0,0), where this simulation started.
			battedBall.BattedBallDistance = (int)new Vector(ballPoint.X, ballPoint.Y).Length;
		}

		/// <summary>
		/// Resets all per-play state and then builds the play in a fixed order. Fielders go back to
		/// their base layout, the catcher and base covers are chosen from those positions, and only
		/// then are runners created, since their go or stop choices read CatchPosition, CanCatchFly
		/// and the base-cover times.
		/// </summary>
		private void InitializeDefenseAction(BattedBall battedBall, bool isOnlySteal)
		{
			this.GameData.BallPoint = new MPoint(0.0, 0.0);

			this.GameData.AllDefensePassedSecond = 0;
			this.CurrentFlyOut = false;
			this.CurrentBatterOutCount = 0;
			this.CurrentBatterForceOutCount = 0;
			this.CanCatchFly = false;
			this.LastRunnerStopTime = 0;
			this.CatchTime = 0;
			this.BatterReachingBase = 0;
			// Sub works here as "no position" for the throw, fine play and error fields;
			// SetCheeringByOut checks FinePlayPosition against it.
			this.ThrowPosition = DefensePosition.Sub;
			this.ErrorTime = 0;
			this.MoveDropPointDeltaTime = 0;
			this.GameData.FinePlayPosition = DefensePosition.Sub;
			this.IsFieldersChoice = false;
			this.IsError = false;
			this.ErrorPosition = DefensePosition.Sub;
			
			this.IsFoul = false;
			this.IsErrorOnOut = false;
			this.GameData.DefenseActionFinishedImmediately = false;

			// A steal-only play is never in batted-ball mode, even when the ball is not a pass
			// ball.
			this.IsBattedBallMode = (!battedBall.IsPassBall && !isOnlySteal);
			this.IsStealMode = isOnlySteal;

			this.InitializeDefensePosition();
			if (!isOnlySteal)
			{
				this.GameData.DefenseTermKind = DefenseTermKind.ChasingBall;
			}
			else
			{
				// On a steal the catcher holds the ball at his own spot from second 0, so the
				// throw decision starts on the first tick.
				this.CatchPosition = DefensePosition.Catcher;
				this.CatchPoint = this.GameData.GetDefensePoint(DefensePosition.Catcher);
				this.CatchTime = 0;

				this.GameData.BallKeepingPosition = DefensePosition.Catcher;
				this.GameData.BallPoint = this.GameData.GetDefensePoint(DefensePosition.Catcher);
				this.GameData.DefenseTermKind = DefenseTermKind.KeepingBall;
			}

			// With the pickoff shift on and the first runner stealing, Defense6Point moves 1.5
			// toward +X, and Defense4Point moves 1.5 toward -X when third base is occupied.
			if (this.GameData.FirstPickUpShift && this.GameData.LatestPitchingBallResult.FirstRunnerSteal)
			{
				this.GameData.Defense6Point = this.GameData.Defense6Point + new Vector(1.5, 0.0);
				if (this.GameData.ThirdRunnerMember != null)
					this.GameData.Defense4Point = this.GameData.Defense4Point + new Vector(-1.5, 0.0);
			}

			this.SetDefenseCombination(battedBall);

			// No batter runner is created outside batted-ball mode.
			this.InitializeRnner(!this.IsBattedBallMode);
		}

		/// <summary>
		/// Ends the play on three outs, FoulSeeTime seconds after a foul, or FoulSeeTime seconds
		/// after the last runner stopped while the phase is Throwing. In debug validation mode a
		/// foul-direction batted ball ends at once.
		/// </summary>
		private void UpdateFinishStatus()
		{
			if (this.GameData.OutCount >= 3)
				this.GameData.DefenseTermKind = DefenseTermKind.Finished;

			if (this.IsFoul && this.GameData.AllDefensePassedSecond >= this.FoulFixTime + Constants.FoulSeeTime)
			{
				this.GameData.DefenseTermKind = DefenseTermKind.Finished;
				// Marks that the play ended on a timeout rather than on a judged result.
				this.GameData.DefenseActionFinishedImmediately = true;
			}

			if (this.GameData.AllRunnerStatus.All(r => r.IsStop) && this.GameData.DefenseTermKind == DefenseTermKind.Throwing)
			{
				if (this.GameData.AllDefensePassedSecond >= this.LastRunnerStopTime + Constants.FoulSeeTime)
				{
					this.GameData.DefenseTermKind = DefenseTermKind.Finished;
					this.GameData.DefenseActionFinishedImmediately = true;
				}
			}

			if (Constants.IsDebugValidationMode && this.IsBattedBallMode && this.GameData.LatestPitchingBallResult.BattedBall.IsFoulDirection)
			{
				this.IsFoul = true;
				this.GameData.DefenseTermKind = DefenseTermKind.Finished;
			}
		}

		/// <summary>
		/// Resets fielder spots by shift. The infield uses the default layout, a drawn-in layout,
		/// or the bunt-shift layout, which applies only when InFielderDrawIn is also set. The
		/// pickoff shift overrides Defense3Point in the first two layouts only. The outfield is
		/// chosen separately, from OutFielderDrawIn.
		/// </summary>
		private void InitializeDefensePosition()
		{
			this.GameData.Defense1Point = Constants.Defense1PointDefault;
			this.GameData.Defense2Point = Constants.Defense2PointDefault;
			if (!this.GameData.InFielderDrawIn)
			{
				this.GameData.Defense3Point = Constants.Defense3PointDefault;
				this.GameData.Defense4Point = Constants.Defense4PointDefault;
				this.GameData.Defense5Point = Constants.Defense5PointDefault;
				this.GameData.Defense6Point = Constants.Defense6PointDefault;
				if (this.GameData.FirstPickUpShift)
					this.GameData.Defense3Point = Constants.Defense3PointPickoff;
			}
			else if (!this.GameData.BuntShift)
			{
				this.GameData.Defense3Point = Constants.Defense3PointDrawIn;
				this.GameData.Defense4Point = Constants.Defense4PointDrawIn;
				this.GameData.Defense5Point = Constants.Defense5PointDrawIn;
				this.GameData.Defense6Point = Constants.Defense6PointDrawIn;
				if (this.GameData.FirstPickUpShift)
					this.GameData.Defense3Point = Constants.Defense3PointPickoff;
			}
			else
			{
				this.GameData.Defense3Point = Constants.Defense3PointBuntShift;
				this.GameData.Defense4Point = Constants.Defense4PointBuntShift;
				this.GameData.Defense5Point = Constants.Defense5PointBuntShift;
				this.GameData.Defense6Point = Constants.Defense6PointBuntShift;
			}

			if (!this.GameData.OutFielderDrawIn)
			{
				this.GameData.Defense7Point = Constants.Defense7PointDefault;
				this.GameData.Defense8Point = Constants.Defense8PointDefault;
				this.GameData.Defense9Point = Constants.Defense9PointDefault;
			}
			else
			{
				this.GameData.Defense7Point = Constants.Defense7PointDrawIn;
				this.GameData.Defense8Point = Constants.Defense8PointDrawIn;
				this.GameData.Defense9Point = Constants.Defense9PointDrawIn;
			}
		}

		/// <summary>
		/// Runs one tick of the current phase. Base covers keep running in every active phase, a
		/// Finished phase does nothing, and any other value throws.
		/// </summary>
		private void ContinueDefense(BattedBall battedBall)
		{
			if (this.GameData.DefenseTermKind == DefenseTermKind.ChasingBall)
			{
				this.MoveBattedBallAndDefense(battedBall);
				this.MoveForBaseCover();
			}
			else if (this.GameData.DefenseTermKind == DefenseTermKind.KeepingBall)
			{
				this.MoveForBaseCover();

				// The holder must finish his prepare time before throwing, and a foul stops any
				// throw.
				if (this.FinishedKeepingBall() && !this.IsFoul)
				{
					bool needTurnForThrow;
					// DecideThrowBase returns false when no runner is moving; in that case
					// GetThrowTargetBase has already set the phase to Finished.
					if (this.DecideThrowBase(out needTurnForThrow))
					{
						if (needTurnForThrow)
						{
							// A turning thrower spends TurnForThrowTime in this phase before
							// ExecuteThrow runs.
							this.GameData.DefenseTermKind = DefenseTermKind.TurningforThrow;
						}
						else
						{
							this.ExecuteThrow();
						}
					}
				}
			}
			else if (this.GameData.DefenseTermKind == DefenseTermKind.TurningforThrow)
			{
				this.MoveForBaseCover();

				if (this.FinishedTurningForThrow() && !this.IsFoul)
				{
					this.ExecuteThrow();
					return;
				}
			}
			else if (this.GameData.DefenseTermKind == DefenseTermKind.Throwing)
			{
				this.MoveForBaseCover();
				this.MoveThrowBall();
			}
			else if (this.GameData.DefenseTermKind == DefenseTermKind.ReadyingTouch)
			{
				this.MoveForBaseCover();
				this.ReadyTouchOut();
			}
			else if (this.GameData.DefenseTermKind == DefenseTermKind.WaitingRunner)
			{
				this.MoveForBaseCover();
			}
			else if (this.GameData.DefenseTermKind != DefenseTermKind.Finished)
			{
				throw new Exception("Invalid DefenseTermKind");
			}
		}

		/// <summary>
		/// Waits five seconds of the phase, the same tag allowance GetThrowFinishTime adds, before
		/// judging the play at the throw target. A runner still heading there moves the play to
		/// WaitingRunner, where UpdateRunnerStatus calls him out when he arrives. Otherwise the
		/// play is called safe and the defense looks for another target.
		/// </summary>
		private void ReadyTouchOut()
		{
			if (this.GameData.DefenseTermPassedSecond < 5)
				return;

			if (this.GameData.AllRunnerStatus.Count(r => r.TargetBase == this.ThrowTargetBase && !r.IsStop) > 0)
			{
				this.GameData.DefenseTermKind = DefenseTermKind.WaitingRunner;

				return;
			}
			else
				this.JudgedSafeOrOut?.Invoke(true);

			this.JudgeAnotherThrowTaget();
		}

		/// <summary>
		/// Records one out on the given runner and credits the fielder, with isAssistOut set to
		/// false for a fly catch. It then sets the batting result, the fine play and the cheer.
		/// </summary>
		private void SetOutRunner(RunnerStatus runnerStatus, DefensePosition defensePosition, bool isAssistOut = true)
		{
			this.CurrentBatterOutCount++;

			if (this.CurrentFlyOut == false)
			{
				// A non-fly out counts as forced when the runner was put out at his own starting
				// base or the next one.
				if (runnerStatus.TargetBase == runnerStatus.RunnerNumber || runnerStatus.TargetBase == runnerStatus.RunnerNumber + 1)
					this.CurrentBatterForceOutCount++;
			}

			this.SetBattingResultByOut(defensePosition);
			this.GameData.SetOutRunner(runnerStatus.RunnerNumber);
			this.GameData.GetDefenseMember(defensePosition).AddOutCount(isAssistOut);
			this.SetFinePlayPosition();

			this.JudgedSafeOrOut?.Invoke(false);

			this.SetCheeringByOut();
		}

		/// <summary>
		/// Maps the home run direction: 15 degrees or more is Right, -15 up to 15 is Center, and
		/// below -15 is Left, so -20 gives LeftHomerun.
		/// </summary>
		private void SetBattingResultByHomerun(BattedBall battedBall)
		{
			if (battedBall.SideDirection >= 15)
				this.GameData.LatestBattingResult = BattingResultKind.RightHomerun;
			else if (battedBall.SideDirection >= -15)
				this.GameData.LatestBattingResult = BattingResultKind.CenterHomerun;
			else
				this.GameData.LatestBattingResult = BattingResultKind.LeftHomerun;
		}

		/// <summary>
		/// Builds the enum name from the catcher's position and parses it case-insensitively, so
		/// each position needs matching Fly, Ground and GetTwo values in BattingResultKind. A tag
		/// out that is neither a fly nor forced leaves the result Invalid.
		/// </summary>
		private void SetBattingResultByOut(DefensePosition defensePosition)
		{
			if (this.GameData.LatestBattingResult == BattingResultKind.Invalid)
			{
				if (this.CurrentFlyOut || this.CurrentBatterForceOutCount > 0)
				{
					string resultKindString = this.CatchPosition.ToString();
					if (this.CurrentFlyOut)
						resultKindString += "Fly";
					else
						resultKindString += "Ground";

					this.GameData.LatestBattingResult = (BattingResultKind)System.Enum.Parse(typeof(BattingResultKind), resultKindString, true);
				}
			}
			else
			{
				// A second force out in the same play upgrades an existing result to the GetTwo
				// form.
				if (this.CurrentBatterForceOutCount >= 2)
				{
					string resultKindString1 = this.CatchPosition.ToString() + "GetTwo";
					this.GameData.LatestBattingResult = (BattingResultKind)System.Enum.Parse(typeof(BattingResultKind), resultKindString1, true);
				}
			}
		}

		/// <summary>
		/// Sets the batting result once the batter is safe or the play is over. A bunt that loses
		/// no runner, advances every runner and leaves no batter runner is a sacrifice bunt, and a
		/// fly out that drove in a run is a sacrifice fly, which overrides it. Otherwise the
		/// fielder's position name gets an Error, Hit, Double, Triple or Homerun suffix. For
		/// example, a ball fielded by Center with the batter at OverBaseCount 2 parses
		/// "CenterDouble".
		/// </summary>
		private void SetBattingResultOnBase()
		{
			if (this.GameData.CurrentBattingBunt &&
				this.GameData.AllRunnerMembers.Count > 0 &&
				this.GameData.AllRunnerMembers.Count == this.GameData.AllRunnerStatus.Count + this.GameData.LatestRibby)
			{
				if (this.GameData.AllRunnerStatus.Count(r => r.RunnerNumber == r.OverBaseCount) == 0 && this.GameData.BatterRunnerStatus == null)
					this.GameData.LatestBattingResult = BattingResultKind.SacrificeBunt;
			}

			if (this.CurrentFlyOut && this.GameData.LatestRibby > 0)
				this.GameData.LatestBattingResult = BattingResultKind.SacrificeFly;

			//それ以外
			if (this.GameData.LatestBattingResult == BattingResultKind.Invalid)
			{
				DefensePosition hitDirection = this.CatchPosition;
				// On an error on a ball that would have been an out, the error fielder's position
				// names the result instead of the catcher's.
				if (this.IsError && this.IsErrorOnOut)
					hitDirection = this.ErrorPosition;
					
				string resultKindString = hitDirection.ToString();

				if (this.GameData.BatterRunnerStatus != null)
				{
					// A fielder's choice with the batter safe is recorded as an error charged to
					// the catcher's position, unless the game is already over.
					if (this.IsFieldersChoice && !this.IsEndGame())
					{
						resultKindString += "Error";
						this.GameData.AddError(this.GameData.GetDefenseMember(this.CatchPosition));
					}
					else
					{
						if (this.IsError && this.IsErrorOnOut)
						{
							resultKindString += "Error";
						}
						else
						{
							// Infielders and any error give a single, whatever the bases the
							// batter passed.
							if (this.GameData.BatterRunnerStatus.OverBaseCount == 1 ||
								this.CatchPosition.IsInFielder() || IsError)
							{
								resultKindString += "Hit";
							}
							else if (this.GameData.BatterRunnerStatus.OverBaseCount == 2)
							{
								resultKindString += "Double";
							}
							else if (this.GameData.BatterRunnerStatus.OverBaseCount == 3)
							{
								resultKindString += "Triple";
							}
							else
							{
								resultKindString += "Hit";//Homerunが3ベースヒットしたときだけ当てはまる
							}
						}
					}
				}
				else
				{
					if (this.IsError && this.IsErrorOnOut)
					{
						resultKindString += "Error";
					}
					else
					{
						if (this.IsError || this.CatchPosition.IsInFielder())
						{
							resultKindString += "Hit";//エラーなしでパスボールとかなる可能性を考えてこっちに書く
						}
						else
						{
							if (this.BatterReachingBase == 1)
							{
								resultKindString += "Hit";
							}
							else if (this.BatterReachingBase == 2)
							{
								resultKindString += "Double";
							}
							else if (this.BatterReachingBase == 3)
							{
								resultKindString += "Triple";
							}
							else
							{
								resultKindString += "Homerun";
							}
						}
					}
				}

				// An error on what would have been an out takes back the RBI for this play.
				if (this.IsError && this.IsErrorOnOut)
					this.GameData.LatestRibby = 0;

				this.GameData.LatestBattingResult = (BattingResultKind)System.Enum.Parse(typeof(BattingResultKind), resultKindString, true);
			}
		}

		/// <summary>
		/// Picks a cheer for a run about to score. It runs before AddRunScore, so
		/// RunScoreDeltaForAttackTeam still holds the value from before the run: -1 selects the tie
		/// kinds and 0 the last-inning kinds, both from inning 9 on. A user team on defense always
		/// gets a Lose kind, and every branch replaces the Invalid start value.
		/// </summary>
		private void SetCheeringByAddScore()
		{
			CheeringKind cheeringKind = CheeringKind.Invalid;

			if (this.GameData.RunScoreDeltaForAttackTeam == -1 &&
				this.GameData.CurrentInning >= 9)
			{
				if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
				{
					cheeringKind = CheeringKind.LoseRunScoreWhenLastInning;
				}
				else
				{
					if (this.IsHitOrSacrificeBatting)
						cheeringKind = CheeringKind.SuccessAndRunWhenTie;
					else
						cheeringKind = CheeringKind.OutAndRun;
				}
			}
			else if (this.GameData.RunScoreDeltaForAttackTeam == 0 &&
					this.GameData.CurrentInning >= 9)
			{
				if (this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
				{
					if (this.GameData.IsGoodByInning)
						cheeringKind = CheeringKind.Clear;
					else
						cheeringKind = CheeringKind.LoseRunScoreWhenLastInning;
				}
				else
				{
					if (this.IsHitOrSacrificeBatting)
						cheeringKind = this.GameData.LatestPitchingBallResult.BattedBall.IsHomeRun ? CheeringKind.HomerunAndRunWhenLastInning : CheeringKind.SuccessAndRunWhenLastInning;
					else
						cheeringKind = CheeringKind.OutAndRunWhenWinningPoint;
				}
			}
			else if (this.GameData.LatestPitchingBallResult.BattedBall.IsHomeRun)
			{
				if(this.GameData.ExistUserTeam && !this.GameData.UserTeamOffenseOrDefense)
				{
					cheeringKind = CheeringKind.LoseRunScoreByHomerun;
				}
				else
				{
					cheeringKind = CheeringKind.HomeRun;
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
					if (this.IsHitOrSacrificeBatting)
						cheeringKind = CheeringKind.SuccessAndRun;
					else
						cheeringKind = CheeringKind.OutAndRun;
				}
			}

			this.ShowCheeringMessage?.Invoke(cheeringKind);
		}

		/// <summary>
		/// False whenever the error came on a ball that would have been an out. Otherwise true for
		/// a bunt, a fly out, any ball fielded by an outfielder, or a home run.
		/// </summary>
		private bool IsHitOrSacrificeBatting
		{
			get
			{
				if (!this.IsErrorOnOut)
				{
					if (this.GameData.CurrentBattingBunt || this.CurrentFlyOut ||
						(this.CatchPosition.IsOutFielder() && !this.CurrentFlyOut) ||
						this.GameData.LatestPitchingBallResult.BattedBall.IsHomeRun)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Runs only when a user team exists and is on defense, and shows a message only on a third
		/// out with a runner in scoring position. Both branches pick the same pair of kinds, using
		/// the fine-play kind when a fine play was recorded this play.
		/// </summary>
		private void SetCheeringByOut()
		{
			if ((this.GameData.ExistUserTeam && this.GameData.UserTeamOffenseOrDefense) || !this.GameData.ExistUserTeam)
				return;

			CheeringKind cheeringKind;
			if (this.GameData.OutCount == 3 && this.GameData.CurrentInning >= 7 && this.GameData.RunScoreDeltaForAttackTeam <= 0 && this.GameData.IsScoringPosition && this.GameData.RunScoreDeltaForAttackTeam + this.GameData.ScoringPositionRunnerCount >= 0)
			{
				cheeringKind = this.GameData.FinePlayPosition != DefensePosition.Sub ? CheeringKind.FinePlayOutForLastInningFailingRun : CheeringKind.OutForLastInningFailingRun;
			}
			else if(this.GameData.OutCount == 3 && this.GameData.IsScoringPosition)
			{
				cheeringKind = this.GameData.FinePlayPosition != DefensePosition.Sub ? CheeringKind.FinePlayOutForLastInningFailingRun : CheeringKind.OutForLastInningFailingRun;
			}
			else
			{
				return;
			}

			this.ShowCheeringMessage?.Invoke(cheeringKind);
		}

		/// <summary>
		/// Keeps the first fine play of a play only. Steals and pass balls always qualify, as do
		/// outfield grounders and strong grounders to a fielder with Defense of 17 or more. A fly
		/// caught with 15 seconds of slack or less qualifies when Defense or Run is 17 or more.
		/// </summary>
		private void SetFinePlayPosition()
		{
			if (this.GameData.FinePlayPosition == DefensePosition.Sub)
			{
				GameMemberAbility catchGameMemberAbility = this.GameData.GetDefenseMemberAbility(this.CatchPosition);

				if (this.IsStealMode || this.GameData.LatestPitchingBallResult.BattedBall.IsPassBall)
				{
					this.GameData.FinePlayPosition = this.CatchPosition;
				}
				else if (!this.CurrentFlyOut && this.CatchPosition.IsOutFielder())
				{
					this.GameData.FinePlayPosition = this.CatchPosition;
				}
				else if (!this.CurrentFlyOut && this.GameData.LatestPitchingBallResult.BattedBall.IsStrongGroundBall && catchGameMemberAbility.Defense >= 17)
				{
					this.GameData.FinePlayPosition = this.CatchPosition;
				}
				else if (this.CurrentFlyOut && this.MoveDropPointDeltaTime <= 15)
				{
					if (catchGameMemberAbility.Defense >= 17 || catchGameMemberAbility.Run >= 17)
					{
						this.GameData.FinePlayPosition = this.CatchPosition;
					}
				}
			}
		}

		/// <summary>
		/// Assigns a cover to each of the four bases according to who fields the ball, then sets
		/// each cover's remaining time to his stiffness plus the run time. For example, a distance
		/// of 9 at RunSpeed 2 adds Ceiling(4.5) = 5 seconds.
		/// </summary>
		private void SetBaseCoverPosition(BattedBall battedBall)
		{
			DefensePosition defensePosition = this.CatchPosition;
			switch (defensePosition)
			{
				case DefensePosition.Pitcher:
				case DefensePosition.Center:
					{
						this.SetBaseCoverPosition(1, DefensePosition.First);
						this.SetBaseCoverPosition(3, DefensePosition.Third);
						this.SetBaseCoverPosition(4, DefensePosition.Catcher);

						// Pitcher or Center: the cover at second depends on the ball's side, with
						// Short for positive directions; the Catcher case below also sends Short
						// at exactly 0.
						if (battedBall.SideDirection > 0)
							this.SetBaseCoverPosition(2, DefensePosition.Short);
						else
							this.SetBaseCoverPosition(2, DefensePosition.Second);
					}
					break;

				case DefensePosition.Catcher:
					{
						this.SetBaseCoverPosition(1, DefensePosition.First);
						this.SetBaseCoverPosition(3, DefensePosition.Third);
						this.SetBaseCoverPosition(4, DefensePosition.Pitcher);

						if (battedBall.SideDirection >= 0)
							this.SetBaseCoverPosition(2, DefensePosition.Short);
						else
							this.SetBaseCoverPosition(2, DefensePosition.Second);
					}
					break;

				case DefensePosition.First:
					{
						if (!this.GameData.BuntShift)
						{
							this.SetBaseCoverPosition(2, DefensePosition.Short);
							this.SetBaseCoverPosition(3, DefensePosition.Third);
							this.SetBaseCoverPosition(4, DefensePosition.Catcher);

							// Without the bunt shift, the pitcher covers the base the fielder left
							// when the catch point lies beyond the mound in Y, and a middle
							// infielder covers it otherwise.
							if (this.CatchPoint.Y > Constants.PointPitcherMound.Y)
								this.SetBaseCoverPosition(1, DefensePosition.Pitcher);
							else
								this.SetBaseCoverPosition(1, DefensePosition.Second);
						}
						else
						{
							this.SetBaseCoverPosition(1, DefensePosition.Second);
							this.SetBaseCoverPosition(2, DefensePosition.Short);
							this.SetBaseCoverPosition(3, DefensePosition.Third);
							this.SetBaseCoverPosition(4, DefensePosition.Catcher);
						}
					}
					break;

				case DefensePosition.Second:
					{
						this.SetBaseCoverPosition(1, DefensePosition.First);
						this.SetBaseCoverPosition(2, DefensePosition.Short);
						this.SetBaseCoverPosition(3, DefensePosition.Third);
						this.SetBaseCoverPosition(4, DefensePosition.Catcher);
					}
					break;

				case DefensePosition.Third:
					{
						if (!this.GameData.BuntShift)
						{
							this.SetBaseCoverPosition(1, DefensePosition.First);
							this.SetBaseCoverPosition(2, DefensePosition.Second);
							this.SetBaseCoverPosition(4, DefensePosition.Catcher);

							if (this.CatchPoint.Y > Constants.PointPitcherMound.Y)
								this.SetBaseCoverPosition(3, DefensePosition.Pitcher);
							else
								this.SetBaseCoverPosition(3, DefensePosition.Short);
						}
						else
						{
							this.SetBaseCoverPosition(1, DefensePosition.First);
							this.SetBaseCoverPosition(2, DefensePosition.Second);
							this.SetBaseCoverPosition(3, DefensePosition.Short);
							this.SetBaseCoverPosition(4, DefensePosition.Catcher);
						}
					}
					break;

				case DefensePosition.Short:
					{
						this.SetBaseCoverPosition(1, DefensePosition.First);
						this.SetBaseCoverPosition(2, DefensePosition.Second);
						this.SetBaseCoverPosition(3, DefensePosition.Third);
						this.SetBaseCoverPosition(4, DefensePosition.Catcher);
					}
					break;

				case DefensePosition.Right:
					{
						this.SetBaseCoverPosition(1, DefensePosition.Pitcher);
						this.SetBaseCoverPosition(2, DefensePosition.Short);
						this.SetBaseCoverPosition(3, DefensePosition.Third);
						this.SetBaseCoverPosition(4, DefensePosition.Catcher);
					}
					break;

				case DefensePosition.Left:
					{
						this.SetBaseCoverPosition(1, DefensePosition.First);
						this.SetBaseCoverPosition(2, DefensePosition.Second);
						this.SetBaseCoverPosition(3, DefensePosition.Pitcher);
						this.SetBaseCoverPosition(4, DefensePosition.Catcher);
					}
					break;

				default:
					// Any other catcher position, such as Sub, has no cover plan.
					throw new Exception("Invalid");
			}

			// The same position may cover more than one base; each base still keeps its own timer.
			for (int baseNumber = 1; baseNumber <= 4; baseNumber++)
			{
				DefensePosition position = this.GetBaseCoverPosition(baseNumber);
				int stiffSecond = this.GetStiffSecond(this.GameData.GetDefenseMemberAbility(position));
				MPoint basePoint = GameData.GetDefensePoint(position);
				MPoint targetPoint = Data.GameData.GetBasePoint(baseNumber);
				double distance = (basePoint - targetPoint).Length;
				double speed = this.GameData.GetDefenseMemberAbility(position).RunSpeed;
				int moveSecond = (int)Math.Ceiling(distance / speed);
				this.BaseCoverRemainingTime[baseNumber] = stiffSecond + moveSecond;
			}
		}

		/// <summary>
		/// A cover has arrived once his timer has run down to zero or below.
		/// </summary>
		private bool FinishedBaseCover(int targetBase)
		{
			return (this.BaseCoverRemainingTime[targetBase] <= 0);
		}

		/// <summary>
		/// Each tick, covers still on the way take a one-second step toward their base and their
		/// timer drops by one. A cover who is still stiff does not move, but his timer keeps
		/// counting, since the stiffness is already part of it.
		/// </summary>
		private void MoveForBaseCover()
		{
			for (int baseNumber = 1; baseNumber <= 4; baseNumber++)
			{
				if (!this.FinishedBaseCover(baseNumber))
				{
					DefensePosition defensePosition = this.GetBaseCoverPosition(baseNumber);
					GameMemberAbility gameMemberAbility = this.GameData.GetDefenseMemberAbility(defensePosition);
					MPoint targetPoint = Data.GameData.GetBasePoint(baseNumber);
					MPoint targetMovePoint = this.GetDefenseMovePoint(gameMemberAbility, targetPoint, 1);
					this.GameData.SetDefensePoint(defensePosition, targetMovePoint);

					this.BaseCoverRemainingTime[baseNumber]--;
				}
			}
		}

		/// <summary>
		/// Throws when any of the four bases has no cover yet, so it needs
		/// SetBaseCoverPosition(BattedBall) to have run first.
		/// </summary>
		public bool IsBaseCover(DefensePosition defensePosition)
		{
			return (defensePosition == this.BaseCoverPosition[1] || defensePosition == this.BaseCoverPosition[2] || defensePosition == this.BaseCoverPosition[3] || defensePosition == this.BaseCoverPosition[4]);
		}

		public DefensePosition GetBaseCoverPosition(int baseNumber)
		{
			if (baseNumber < 1 || baseNumber > 4)
				throw new Exception(string.Format("Invalid baseNumber:{0}", baseNumber));

			return this.BaseCoverPosition[baseNumber];
		}

		/// <summary>
		/// Also used by ExecuteThrow to make the ball holder the cover when he runs the ball to the
		/// base himself.
		/// </summary>
		public void SetBaseCoverPosition(int baseNumber, DefensePosition defensePosition)
		{
			this.BaseCoverPosition[baseNumber] = defensePosition;
		}

		/// <summary>
		/// Chooses who fields the ball and where, then the base covers. Steals skip the search,
		/// since the catcher already holds the ball.
		/// </summary>
		private void SetDefenseCombination(BattedBall battedBall)
		{
			if (this.IsStealMode)
			{
				this.SetBaseCoverPosition(battedBall);
				return;
			}

			//球が落ちるときは捕球箇所の候補を探す
			if (battedBall.DropTime > 0)
			{
				bool hasCatchInFly = false;
				bool fenceReflect;
				bool isFenceOver;
				// Lands the ball from its current point DropTime + 1 steps ahead; the fly search
				// checks every fielder against this one point.
				MPoint fitureBallPoint = this.GetFitureBallPoint(battedBall, battedBall.DropTime + 1, out fenceReflect, out isFenceOver);
				this.DropPoint = fitureBallPoint;

				// Searches second by second from 12 up to DropTime and takes the first fielder, in
				// GetEnums order, who can reach the drop point. This yields the earliest arrival,
				// with ties broken by enum order.
				for (int passedSecond = 12; passedSecond <= battedBall.DropTime; passedSecond++)
				{
					foreach (DefensePosition defensePosition in DefensePositionHelper.GetEnums)
					{
						hasCatchInFly = this.CatchedBall(GameData.GetDefenseMemberAbility(defensePosition), fitureBallPoint, passedSecond + 1);

						if (hasCatchInFly)
						{
							this.CatchPosition = defensePosition;
							this.CatchPoint = fitureBallPoint;
							this.CatchTime = battedBall.DropTime;

							// A ball over the fence still breaks the search, but CanCatchFly stays
							// false, so the grounder search below replaces the catcher.
							if (isFenceOver)
							{
								break;
							}
							else//フェンス越えではないときはゴロも探す
							{
								this.CanCatchFly = true;
								// A fielder reaching the spot at second 25 on a DropTime of 40
								// leaves 15 seconds of slack.
								this.MoveDropPointDeltaTime = battedBall.DropTime - passedSecond;
								break;
							}
						}
					}

					if (hasCatchInFly)
						break;
				}
			}

			//取れるフライが存在しないならゴロの捨得箇所を探す
			if (!this.CanCatchFly)
			{
				this.SetCatchPointForGroundBall(battedBall, 12);
			}

			this.SetBaseCoverPosition(battedBall);
		}

		/// <summary>
		/// Finds the first second, from minCatchSecond on, when some fielder can reach the rolling
		/// ball. Only seconds after the ball has landed count (RemainingDropTime below
		/// passedSecond), and the loop ends only when a fielder is found.
		/// </summary>
		private void SetCatchPointForGroundBall(BattedBall battedBall, int minCatchSecond)
		{
			for (int passedSecond = minCatchSecond; passedSecond < int.MaxValue; passedSecond++)
			{
				if (this.GameData.RemainingDropTime - passedSecond < 0)
				{
					bool hasCatchInGround = false;
					bool fenceReflect;
					bool isFenceOver;
					// Predicts the point passedSecond + 1 steps ahead from the ball's present
					// position, but compares it with how far each fielder can move in
					// passedSecond.
					MPoint fitureBallPoint = this.GetFitureBallPoint(battedBall, passedSecond + 1, out fenceReflect, out isFenceOver);
					foreach (DefensePosition defensePosition in DefensePositionHelper.GetEnums)
					{
						hasCatchInGround = this.CatchedBall(this.GameData.GetDefenseMemberAbility(defensePosition), fitureBallPoint, passedSecond);

						if (hasCatchInGround)
						{
							this.CatchPosition = defensePosition;
							this.CatchPoint = fitureBallPoint;
							// Adds the phase clock, since this also runs mid-play after an error,
							// when time has already passed.
							this.CatchTime = passedSecond + this.GameData.DefenseTermPassedSecond;
							break;
						}
					}

					if (hasCatchInGround)
						break;
				}
			}
		}

		/// <summary>
		/// One tick of the ball in play and of the fielders. The ball moves first, with foul, fence
		/// and home run checks, then each fielder with no stiffness left moves. Once the ball is
		/// down, a fielder close enough tries the catch, which can fail on a random error check.
		/// </summary>
		private void MoveBattedBallAndDefense(BattedBall battedBall)
		{
			if (battedBall.Speed > 0.0)
			{
				// A foul-direction ball on the ground is marked foul once; the play goes on until
				// UpdateFinishStatus ends it after FoulSeeTime.
				if (this.IsBattedBallMode && battedBall.IsFoulDirection && !this.GameData.IsBattedBallFlying && !this.IsFoul)
					this.SetFoul();

				//ファウルだけどフェンスに引っかかりそうな場合は強制的にファウルにして終了する
				if (this.GameData.IsBattedBallFlying && battedBall.IsFoulDirection)
				{
					// A foul fly drifting more than 5 units past the bottom, left or right screen
					// edge ends the play at once as a foul.
					if (this.GameData.BallPoint.Y < Constants.MinScreenPoint.Y - 5 ||
						this.GameData.BallPoint.X < Constants.MinScreenPoint.X - 5 ||
						this.GameData.BallPoint.X > Constants.MaxScreenPoint.X + 5)
					{
						this.SetFoul();
						this.GameData.DefenseTermKind = DefenseTermKind.Finished;
						return;
					}
				}

				bool fenceReflect;
				bool isFenceOver;
				// Only one second is simulated here; GetFitureBallPoint does not write back, so
				// the result is stored in BallPoint explicitly.
				this.GameData.BallPoint = this.GetFitureBallPoint(battedBall, 1, out fenceReflect, out isFenceOver);

				bool isFly = this.GameData.IsBattedBallFlying;
				battedBall.Speed = GetBallSpeed(isFly, this.GameData.DefenseTermPassedSecond, this.GameData.BallPoint, battedBall.Speed);

				// A grounder that reaches the fence stops dead.
				if (fenceReflect)
				{
					battedBall.Speed = 0;
					this.ReflectedFence?.Invoke();
				}

				// A fair ball beyond the fence is a home run when it comes down, or earlier if it
				// flies more than 5 units off the top or sides of the screen.
				if (isFenceOver && !battedBall.IsFoulDirection && this.GameData.DefenseTermPassedSecond == battedBall.DropTime)
				{
					this.OccurHomerun(battedBall);
					return;
				}
				else if (isFenceOver && !battedBall.IsFoulDirection && this.GameData.IsBattedBallFlying)
				{
					if (this.GameData.BallPoint.Y > Constants.MaxScreenPoint.Y + 5 ||
						this.GameData.BallPoint.X < Constants.MinScreenPoint.X - 5 ||
						this.GameData.BallPoint.X > Constants.MaxScreenPoint.X + 5)
					{
						this.OccurHomerun(battedBall);
						return;
					}
				}
			}

			foreach (DefensePosition defensePosition in DefensePositionHelper.GetEnums)
			{
				GameMemberAbility gameMemberAbility = this.GameData.GetDefenseMemberAbility(defensePosition);
				// Fielders who are still stiff do not move or try a catch this tick.
				if (this.GetStiffSecond(gameMemberAbility) <= 0)
				{
					if (defensePosition == this.CatchPosition)
					{
						MPoint targetMovePoint = this.GetDefenseMovePoint(this.GameData.GetDefenseMemberAbility(defensePosition), this.CatchPoint, 1);
						this.GameData.SetDefensePoint(defensePosition, targetMovePoint);
					}
					else if (!this.IsBaseCover(defensePosition))
					{
						// While a catchable fly is in the air and the catcher already stands on
						// the spot, the other free fielders hold still.
						if (this.GameData.DefenseTermPassedSecond < battedBall.DropTime && this.CanCatchFly && this.GameData.GetDefensePoint(this.CatchPosition) == this.CatchPoint)
						{
							continue;
						}
						
						MPoint target;
						if (this.GameData.IsBattedBallFlying)
						{
							target = this.DropPoint;
						}
						else
						{
							target = this.GameData.BallPoint;
						}

						MPoint targetMovePoint = this.GetDefenseMovePoint(this.GameData.GetDefenseMemberAbility(defensePosition), target, 1);
						this.GameData.SetDefensePoint(defensePosition, targetMovePoint);
					}

					// Catches are judged only after the ball has come down. The chosen fielder
					// takes it at CatchTime, and after that anyone within his catch area of the
					// ball may take it.
					if (this.GameData.DefenseTermPassedSecond >= battedBall.DropTime)
					{
						double area = DefenseActionManager.GetCatchArea(gameMemberAbility);
						double defenseMoveVector = (this.GameData.GetDefensePoint(defensePosition) - this.GameData.BallPoint).Length;
						if ((this.GameData.DefenseTermPassedSecond == this.CatchTime && defensePosition == this.CatchPosition) || (this.GameData.DefenseTermPassedSecond > this.CatchTime && defenseMoveVector < area))
						{
							MPoint catchedPoint = this.GameData.GetDefensePoint(defensePosition);
							this.GameData.SetDefensePoint(defensePosition, this.GameData.BallPoint);

							//エラーの判定をとって場合に分ける
							double errorRange = 16 + gameMemberAbility.Defense / 5.0;
							int randomValue;
							if (!this.IsError && battedBall.Speed > 0.2 && !gameMemberAbility.JudgByRandom(errorRange, out randomValue))
							{
								//エラー

								this.IsError = true;
								this.ErrorPosition = this.CatchPosition;
								this.ErrorTime = this.CatchTime;
								this.IsErrorOnOut = (this.CanCatchFly || this.ErrorPosition.IsInFielder());
								this.GameData.AddError(gameMemberAbility.GameMember);
								this.OccurError?.Invoke();

								// After an error the ball is searched again as a grounder from
								// second 20, and stopped runners decide anew whether to run.
								this.SetCatchPointForGroundBall(battedBall, 20);

								foreach (RunnerStatus runnerStatus in this.GameData.AllRunnerStatus)
								{
									if (runnerStatus.IsStop)
										UpdateRunnerStatusForForwardOrBack(runnerStatus);
								}

								// The missed ball stays in play, so the loop moves on to the other
								// fielders in the same tick.
								continue;
							}

							this.GameData.BallKeepingPosition = defensePosition;

							// Fielding the ball on exactly DropTime means it was caught in the
							// air, so the batter is out.
							if (this.GameData.DefenseTermPassedSecond == battedBall.DropTime)
							{
								this.CurrentFlyOut = true;
								this.SetOutRunner(this.GameData.BatterRunnerStatus, defensePosition, false);

								//フライでキャッチした場合は基本的につぎの位置のランナー以外は止まる
								//戻り判定があるので戻らないものは最初からそうする
								if (this.GameData.OutCount < 3)
								{
									foreach (RunnerStatus runnerStatus in this.GameData.AllRunnerStatus)
									{
										// Runners standing on their own base decide anew whether
										// to tag up and run; every other runner is flagged to
										// return to his base.
										if (runnerStatus.OverBaseCount == runnerStatus.RunnerNumber && runnerStatus.IsStop)
											UpdateRunnerStatusForForwardOrBack(runnerStatus);
										else
										{
											runnerStatus.NeedBackRun = true;
											SetRunnerStatusForStopOrBack(runnerStatus);
										}
									}
								}
							}

							// Moves to KeepingBall while any runner still moves, otherwise ends
							// the play.
							this.JudgeAnotherThrowTaget();

							this.CatchBall?.Invoke(catchedPoint);
							return;
						}
					}
				}
			}
		}

		private void SetFoul()
		{
			this.IsFoul = true;
			this.FoulFixTime = this.GameData.DefenseTermPassedSecond;
			this.OccurFoul?.Invoke();
		}

		/// <summary>
		/// Stops the ball, scores every runner from the highest RunnerNumber down, sets the
		/// directional home run result, and ends the play.
		/// </summary>
		private void OccurHomerun(BattedBall battedBall)
		{
			battedBall.Speed = 0;
			battedBall.IsHomeRun = true;
			this.OccurHomeRun?.Invoke();

			foreach (var r in this.GameData.AllRunnerStatus.OrderByDescending(r => r.RunnerNumber))
			{
				r.OverBaseCount = 4;
				AddScore(r.RunnerNumber);
			}

			this.SetBattingResultByHomerun(battedBall);
			this.GameData.DefenseTermKind = DefenseTermKind.Finished;
		}

		/// <summary>
		/// Predicts where the ball will be fitureSecond steps from now without changing any state.
		/// Each step is a fly step while RemainingDropTime minus the step is zero or more, and a
		/// fly stops at the first fence-over point and a grounder at the first fence reflection.
		/// </summary>
		private MPoint GetFitureBallPoint(BattedBall battedBall, int fitureSecond, out bool fenseReflect, out bool fenseOver)
		{
			fenseReflect = false;
			fenseOver = false;

			double ballSpeed = battedBall.Speed;
			MPoint ballPoint = this.GameData.BallPoint;

			for (int passedSecond = 0; passedSecond < fitureSecond; passedSecond++)
			{
				Vector vector = new Vector(ballSpeed * Math.Sin(battedBall.SideDirection * Math.PI / 180), ballSpeed * Math.Cos(battedBall.SideDirection * Math.PI / 180));
				bool isFly = (this.GameData.RemainingDropTime - passedSecond) >= 0;
				ballPoint = DefenseActionManager.ChangePointByFence(ballPoint, vector, isFly, out fenseReflect, out fenseOver);
				ballSpeed = DefenseActionManager.GetBallSpeed(isFly, this.GameData.DefenseTermPassedSecond + passedSecond, ballPoint, ballSpeed);

				if (isFly)
				{
					if (fenseOver)
						return ballPoint;
				}
				else
				{
					if (fenseReflect)
						return ballPoint;
				}
			}

			return ballPoint;
		}

		/// <summary>
		/// No drag until second 25 or until the ball is 42.32 units from home. After that a fly
		/// keeps 99% of its speed each second inside FenceOverDistance and 97% beyond it, and a
		/// grounder keeps 96%, so 1.0 becomes 0.96 and then 0.9216.
		/// </summary>
		private static double GetBallSpeed(bool isFly, int passedSecond, MPoint ballPoint, double ballSpeed)
		{
			if (passedSecond >= 25 || (ballPoint - Constants.PointHomeBase).Length >= 42.32)
			{
				if (isFly)
				{
					if ((ballPoint - Constants.PointHomeBase).Length <= Constants.FenceOverDistance)
						return ballSpeed * 0.99;
					else
						return ballSpeed * 0.97;
				}
				else
				{
					return ballSpeed * 0.96;
				}
			}

			return ballSpeed;
		}

		/// <summary>
		/// Used for fielder steps: ground mode keeps fielders inside the fence, and the flags are
		/// dropped.
		/// </summary>
		private static MPoint ChangePointByFence(MPoint basePoint, Vector move)
		{
			bool fenceReflect;
			bool fenceOver;
			return DefenseActionManager.ChangePointByFence(basePoint, move, false, out fenceReflect, out fenceOver);
		}

		/// <summary>
		/// Applies one step of movement. A ground point below the bottom screen edge is clamped to
		/// it, points inside BaseToFenceDistance (or below the edge in fly mode) pass unchanged,
		/// and a fly beyond the fence flies on and is flagged once past FenceOverDistance. A
		/// grounder hitting the fence is walked back to the fence line instead.
		/// </summary>
		private static MPoint ChangePointByFence(MPoint basePoint, Vector move, bool isFly, out bool fenceReflect, out bool fenceOver)
		{
			fenceReflect = false;
			fenceOver = false;

			MPoint copyBallPoint = basePoint + move;

			if (!isFly && copyBallPoint.Y < Constants.MinScreenPoint.Y)
				return new MPoint(copyBallPoint.X, Constants.MinScreenPoint.Y);
			else if ((copyBallPoint - Constants.PointHomeBase).Length < Constants.BaseToFenceDistance || copyBallPoint.Y < Constants.MinScreenPoint.Y)
				return copyBallPoint;

			//フライはフェンス越えてもそのまま飛んで行く
			if (isFly)
			{
				if ((copyBallPoint - Constants.PointHomeBase).Length >= Constants.FenceOverDistance)
					fenceOver = true;

				return copyBallPoint;
			}
			else
			{
				//地面ゴロ
				fenceReflect = true;

				// Replays the step in tenths from the old point until it crosses the fence, then
				// backs off one tenth; a move of (0, 3) advances 0.3 at a time.
				copyBallPoint = basePoint;
				do
				{
					copyBallPoint = copyBallPoint + new Vector(move.X * 0.1, move.Y * 0.1);
				} while ((copyBallPoint - Constants.PointHomeBase).Length < Constants.BaseToFenceDistance);
				copyBallPoint = copyBallPoint - new Vector(move.X * 0.1, move.Y * 0.1);

				// Then slides the point down in Y by 0.5 at a time until it is no farther from
				// home than the fence.
				while ((copyBallPoint - Constants.PointHomeBase).Length > Constants.BaseToFenceDistance)
				{
					copyBallPoint = copyBallPoint - new Vector(0, 0.5);
				}

				return copyBallPoint;
			}
		}

		/// <summary>
		/// A fielder can make the play when the distance he runs by fitureSecond plus his catch
		/// area covers the gap to the ball. For example RunSpeed 0.5, no stiffness left and 8
		/// seconds give 4.0, and with an area of 2 the reach is 6. After an error, base covers no
		/// longer take part.
		/// </summary>
		private bool CatchedBall(GameMemberAbility memberAbility, MPoint ballPoint, int fitureSecond)
		{
			if (this.IsError && this.IsBaseCover(memberAbility.GameMember.DefensePosition))
				return false;

			int stiffSecond = this.GetStiffSecond(memberAbility);
			if (fitureSecond < stiffSecond)
				return false;

			double area = DefenseActionManager.GetCatchArea(memberAbility);
			double distance = (this.GameData.GetDefensePoint(memberAbility.DefensePosition) - ballPoint).Length;
			double moveDistance = this.GetDefenseMoveDistance(memberAbility, fitureSecond);

			return (moveDistance + area >= distance);
		}

		/// <summary>
		/// Steps a fielder straight toward the goal by the distance he can run, clamped at the
		/// fence. If the goal is already within reach he lands on it exactly.
		/// </summary>
		private MPoint GetDefenseMovePoint(GameMemberAbility memberAbility, MPoint goalPoint, int fitureSecond)
		{
			double moveDistance = this.GetDefenseMoveDistance(memberAbility, fitureSecond);

			MPoint point;

			MPoint memberPoint = this.GameData.GetDefensePoint(memberAbility.DefensePosition);
			Vector viVector = goalPoint - memberPoint;
			if (viVector.Length > moveDistance)
			{
				// Guards the normalization against a zero-length vector.
				double divisor = viVector.Length > 0 ? viVector.Length : 1;
				viVector = new Vector(viVector.X / divisor, viVector.Y / divisor);

				Vector moveVector = new Vector(moveDistance * viVector.X, moveDistance * viVector.Y);

				point = DefenseActionManager.ChangePointByFence(memberPoint, moveVector);
			}
			else
			{
				point = goalPoint;
			}

			return point;
		}

		/// <summary>
		/// Distance a fielder can run by fitureSecond, counting nothing while he is still stiff.
		/// </summary>
		private double GetDefenseMoveDistance(GameMemberAbility memberAbility, int fitureSecond)
		{
			int stiffSecond = this.GetStiffSecond(memberAbility);
			if (fitureSecond < stiffSecond)
				return 0;
			else
				return memberAbility.RunSpeed * (fitureSecond - stiffSecond);
		}

		/// <summary>
		/// Stiffness left for this fielder, measured on the whole-play clock. On a bunt, infielders
		/// lose 3 seconds; infielders other than pitcher and catcher lose 5 more when drawn in, and
		/// 4 more unless they are the covers the runners call for. The erring fielder instead
		/// restarts from ErrorStiffSecond at ErrorTime. A shortstop on a bunt, drawn in, with no
		/// runners: 12 - 3 - 5 - 4 = 0.
		/// </summary>
		private int GetStiffSecond(GameMemberAbility memberAbility)
		{
			int totalStiffSecond = GetNormalStiffSecond(memberAbility);

			if (memberAbility.DefensePosition.IsInFielder() && this.GameData.CurrentBattingBunt)
			{
				totalStiffSecond -= 3;

				if (memberAbility.DefensePosition != DefensePosition.Pitcher && memberAbility.DefensePosition != DefensePosition.Catcher)
				{
					if (this.GameData.InFielderDrawIn)
						totalStiffSecond -= 5;

					if (this.GameData.AllRunnerMembers.Count == 0)
					{
						totalStiffSecond -= 4;
					}
					else if (this.GameData.AllRunnerMembers.Count == 1 && this.GameData.FirstRunnerMember != null)
					{
						//一塁カバーは上げる
						if (memberAbility.DefensePosition != DefensePosition.First)
							totalStiffSecond -= 4;
					}
					else if (this.GameData.AllRunnerMembers.Count == 2 && this.GameData.FirstRunnerMember != null && this.GameData.ThirdRunnerMember != null)
					{
						//一三塁カバーは上げる
						if (memberAbility.DefensePosition != DefensePosition.First && memberAbility.DefensePosition != DefensePosition.Third)
							totalStiffSecond -= 4;
					}
					else
					{
						//三塁カバーは上げる
						if (memberAbility.DefensePosition != DefensePosition.Third)
							totalStiffSecond -= 4;
					}
				}

				// The bunt reductions are floored at zero before elapsed time is taken off.
				if (totalStiffSecond < 0)
					totalStiffSecond = 0;
			}

			totalStiffSecond -= this.GameData.AllDefensePassedSecond;

			if (this.IsError && memberAbility.DefensePosition == this.ErrorPosition)
			{
				totalStiffSecond = Constants.ErrorStiffSecond;

				totalStiffSecond += this.ErrorTime;
				totalStiffSecond -= this.GameData.AllDefensePassedSecond;
			}

			if (totalStiffSecond < 0)
				totalStiffSecond = 0;

			return totalStiffSecond;
		}

		/// <summary>
		/// Base stiffness before any tactic: 12 for infielders, 15 for the pitcher, and 12 plus a
		/// Defense-based term from GetLowerValueOverBaseline for outfielders.
		/// </summary>
		private static int GetNormalStiffSecond(GameMemberAbility memberAbility)
		{
			int totalStiffSecond = 0;

			if (memberAbility.DefensePosition.IsInFielder())
			{
				totalStiffSecond += 12;

				if (memberAbility.DefensePosition == DefensePosition.Pitcher)
				{
					totalStiffSecond += 3;
				}
			}
			else
			{
				totalStiffSecond += 12;
				totalStiffSecond += (int)GameMemberAbility.GetLowerValueOverBaseline(memberAbility.Defense, 10.0);
			}

			return totalStiffSecond;
		}

		/// <summary>
		/// Reach radius for a catch. Below Defense 20 it comes from GetHigherValueOverBaseline;
		/// from 20 on it is 1 plus 0.25 per point over 20, tripled for outfielders. The
		/// DefenseLength and DefenseArtisan specials add 1.5 and 0.7, also tripled for outfielders,
		/// and 1 is added at the end. An outfielder with Defense 24 and no special gets 1 + 1 + 1 +
		/// 1 = 4, returned as 5.
		/// </summary>
		private static double GetCatchArea(GameMemberAbility memberAbility)
		{
			double area;
			if (memberAbility.Defense < 20.0)
			{
				area = GameMemberAbility.GetHigherValueOverBaseline(memberAbility.Defense, 1.0);
			}
			else
			{
				area = 1.0;
				area += (memberAbility.Defense - 20) * 0.25;
				if (memberAbility.DefensePosition.IsOutFielder())
				{
					area += (memberAbility.Defense - 20) * 0.25;
					area += (memberAbility.Defense - 20) * 0.25;
				}
			}

			if (memberAbility.MemberFielderAbility.SpecialFielderAbility == Model.PlayerData.Enum.SpecialFielderAbility.DefenseLength)
			{
				area += 1.5;
				if (memberAbility.DefensePosition.IsOutFielder())
				{
					area += 1.5;
					area += 1.5;
				}
			}

			if(memberAbility.MemberFielderAbility.SpecialFielderAbility == Model.PlayerData.Enum.SpecialFielderAbility.DefenseArtisan)
			{
				area += 0.7;
				if (memberAbility.DefensePosition.IsOutFielder())
				{
					area += 0.7;
					area += 0.7;
				}
			}

			return 1.0 + area;
		}

		/// <summary>
		/// Creates the batter runner, when there is one, and a status for each occupied base, then
		/// sets their first run decisions. A batter in the left box starts 1.0138 closer to first.
		/// </summary>
		private void InitializeRnner(bool noBatterRunner)
		{
			if (!noBatterRunner)
			{
				double batterToFirst = Constants.BaseDistance;
				if (this.GameData.CurrentBatter.Player.IsLeftBox)
					batterToFirst -= 1.0138;
				RunnerStatus batterRunnerStatus = this.CreateRunnerStatus(Constants.RunnerStatusBatterNumber, this.GameData.CurrentBatterAbility, batterToFirst, false);
                batterRunnerStatus.Point = Constants.PointHomeBase;
                this.GameData.BatterRunnerStatus = batterRunnerStatus;
			}
			else
			{
				this.GameData.BatterRunnerStatus = null;
			}

			if (this.GameData.FirstRunnerAbirity != null)
			{
				GameMemberAbility memberAbility = this.GameData.FirstRunnerAbirity;
				this.GameData.FirstRunnerStatus = this.CreateBaseRunnerStatus(Constants.FirstBase, memberAbility, this.GameData.LatestPitchingBallResult.FirstRunnerSteal);
			}
			else
			{
				this.GameData.FirstRunnerStatus = null;
			}

			if (this.GameData.SecondRunnerAbirity != null)
			{
				GameMemberAbility memberAbility = this.GameData.SecondRunnerAbirity;
				this.GameData.SecondRunnerStatus = this.CreateBaseRunnerStatus(Constants.SecondBase, memberAbility, this.GameData.LatestPitchingBallResult.SecondRunnerSteal);
			}
			else
			{
				this.GameData.SecondRunnerStatus = null;
			}

			if (this.GameData.ThirdRunnerAbirity != null)
			{
				GameMemberAbility memberAbility = this.GameData.ThirdRunnerAbirity;
				this.GameData.ThirdRunnerStatus = this.CreateBaseRunnerStatus(Constants.ThirdBase, memberAbility, this.GameData.LatestPitchingBallResult.ThirdRunnerSteal);
			}
			else
			{
				this.GameData.ThirdRunnerStatus = null;
			}

			// On a steal the runner on third who is not stealing goes back to his base; otherwise
			// each runner makes his normal decision, which reads the catcher data set just before.
			if (this.IsStealMode)
			{
				if (this.GameData.ThirdRunnerStatus != null && !this.GameData.LatestPitchingBallResult.ThirdRunnerSteal)
				{
					//盗塁時にバッターにボールが来た時はランナーがベースに戻る
					this.SetRunnerStatusForStopOrBack(this.GameData.ThirdRunnerStatus);
				}
			}
			else
			{
				foreach (RunnerStatus runnerStatus in this.GameData.AllRunnerStatus)
				{
					this.InitializeRunnerStatus(runnerStatus);
				}
			}
		}

		/// <summary>
		/// Builds a base runner with the lead from RunnerTactics, placed off his base along the
		/// path to the next one. A lead of 2 off first gives (-1.414, 1.414) from first base. A
		/// runner on third who is not stealing during a steal gets a fixed lead of 3.
		/// </summary>
		private RunnerStatus CreateBaseRunnerStatus(int baseNumber, GameMemberAbility memberAbility, bool isSteal)
		{
			double leadDistance = RunnerTactics.GetLeadDistance(baseNumber, isSteal, this.GameData, this.GameData.LatestPitchingBallResult.PitchingBallData, this.GameData.ThrowBallCountForSteal);

			if (baseNumber == Constants.ThirdBase && !isSteal && this.IsStealMode)
				leadDistance = 3;

			RunnerStatus runnerStatus = this.CreateRunnerStatus(baseNumber, memberAbility, Constants.BaseDistance - leadDistance, isSteal);
			if (baseNumber == Constants.FirstBase)
				runnerStatus.Point = Constants.PointFirstBase + new Vector(leadDistance * Math.Sin(-(Math.PI / 4)), leadDistance * Math.Cos(-(Math.PI / 4)));
			else if (baseNumber == Constants.SecondBase)
				runnerStatus.Point = Constants.PointSecondBase + new Vector(leadDistance * Math.Sin(-(Math.PI * 3 / 4)), leadDistance * Math.Cos(-(Math.PI * 3 / 4)));
			else if (baseNumber == Constants.ThirdBase)
				runnerStatus.Point = Constants.PointThirdBase + new Vector(leadDistance * Math.Sin(Math.PI * 3 / 4), leadDistance * Math.Cos(Math.PI * 3 / 4));
			else
				throw new Exception("Invalid basenumber");

			return runnerStatus;
		}

		/// <summary>
		/// Run time for the given distance comes from GetRemainingTimeToNextBase.
		/// </summary>
		private RunnerStatus CreateRunnerStatus(int baseNumber, GameMemberAbility memberAbility, double distance, bool isSteal)
		{
			int remainingTime = GetRemainingTimeToNextBase(memberAbility.Run, distance);
			return new RunnerStatus(memberAbility, baseNumber, remainingTime, baseNumber, false, isSteal);
		}

		/// <summary>
		/// A foul fly sends every runner back. Otherwise each non-batter runner retreats while a
		/// fly is catchable with fewer than two outs and at least his wisdom-based margin of slack,
		/// and in any other case he decides to run or hold.
		/// </summary>
		private void InitializeRunnerStatus(RunnerStatus runnerStatus)
		{
			if (this.GameData.LatestPitchingBallResult.BattedBall.IsFoulDirection && this.GameData.LatestPitchingBallResult.BattedBall.DropTime > 0)
			{
				this.SetRunnerStatusForStopOrBack(runnerStatus);
				return;
			}

			int marginTime = (int)GameMemberAbility.GetLowerValue(runnerStatus.Wisdom, 30.0);
			// A runner on third never needs slack to return for a tag-up.
			if (runnerStatus.RunnerNumber == 3)
				marginTime = 0;

			if (this.CanCatchFly && this.MoveDropPointDeltaTime >= marginTime && this.GameData.OutCount < 2)
			{
				if (runnerStatus.RunnerNumber != Constants.RunnerStatusBatterNumber)
				{
					//ボールが来るまでは戻る
					this.SetRunnerStatusForStopOrBack(runnerStatus);
				}
			}
			else
			{
				this.UpdateRunnerStatusForForwardOrBack(runnerStatus);
			}
		}

		private void ContinueRun()
		{
			foreach (RunnerStatus runnerStatus in this.GameData.AllRunnerStatus)
			{
				this.UpdateRunnerStatus(runnerStatus);
			}
		}

		/// <summary>
		/// Moves a running runner one second along the path from FromBase to TargetBase, in
		/// proportion to time spent; with 10 seconds per base and 4 left he stands 0.6 of the way.
		/// On arrival the runner snaps to the base, and a forward runner is counted, may score and
		/// decides again, while a returning runner either keeps going back or stops.
		/// </summary>
		private void UpdateRunnerStatus(RunnerStatus runnerStatus)
		{
			if (runnerStatus == null || runnerStatus.IsStop)
				return;

			runnerStatus.RemainingTimeToNextBase -= 1;

			MPoint targetPoint = Data.GameData.GetBasePoint(runnerStatus.TargetBase);
			MPoint before = Data.GameData.GetBasePoint(runnerStatus.FromBase);
			Vector way = targetPoint - before;
			double currentWayRatio = (double)(runnerStatus.AllTimeForBaseDistance - runnerStatus.RemainingTimeToNextBase) / (double)runnerStatus.AllTimeForBaseDistance;
			runnerStatus.Point = before + way * currentWayRatio;
			if (runnerStatus.RemainingTimeToNextBase <= 0)
			{
				//次の塁に到着
				switch (runnerStatus.TargetBase)
				{
					case Constants.FirstBase:
						runnerStatus.Point = Constants.PointFirstBase;
						break;

					case Constants.SecondBase:
						runnerStatus.Point = Constants.PointSecondBase;
						break;

					case Constants.ThirdBase:
						runnerStatus.Point = Constants.PointThirdBase;
						break;

					case Constants.HomeBase:
						runnerStatus.Point = Constants.PointHomeBase;
						break;

					default:
						throw new Exception("Invalid TargetBase next");
				}

				// Arrival at home is held back while a foul is pending, while a fly is still in
				// the air, or while forced runners still due would make three outs. The runner
				// stays unstopped, so the arrival is checked again on later ticks.
				if (runnerStatus.TargetBase == Constants.HomeBase)
				{
					//ホームベースに到達したときだけ盗塁終了判定と打撃動作フラグに処理を行う
					if (this.IsFoul)
						return;
					else if (this.GameData.IsBattedBallFlying)
						return;

					int outCount = 0;
					if (this.IsForceOut(Constants.FirstBase))
						outCount++;
					if (this.IsForceOut(Constants.SecondBase))
						outCount++;
					if (this.IsForceOut(Constants.ThirdBase))
						outCount++;
					if(outCount + this.GameData.OutCount >= 3)
						return;
				}

				// A runner reaching the base where a fielder is waiting with the ball is tagged
				// out.
				if (this.GameData.DefenseTermKind == DefenseTermKind.WaitingRunner && runnerStatus.TargetBase == this.ThrowTargetBase)
				{
					this.SetOutRunner(runnerStatus, this.ThrowPosition);

					this.JudgeAnotherThrowTaget();
					return;
				}
				else if (!runnerStatus.BackRun)
				{
					runnerStatus.OverBaseCount++;

					if(runnerStatus.RunnerNumber == Constants.RunnerStatusBatterNumber)
					{
						this.BatterReachingBase = runnerStatus.OverBaseCount;
					}

					if (runnerStatus.OverBaseCount >= 4)
					{
						this.AddScore(runnerStatus.RunnerNumber);
					}
					else
					{
						this.UpdateRunnerStatusForForwardOrBack(runnerStatus);
					}
				}
				else
				{
					// A runner who still has to go back and has not reached his starting base
					// turns around for another full base.
					if (runnerStatus.NeedBackRun &&
						runnerStatus.TargetBase != runnerStatus.RunnerNumber)
					{
						runnerStatus.OverBaseCount--;
						runnerStatus.RemainingTimeToNextBase = GetRemainingTimeToNextBase(runnerStatus.Run, Constants.BaseDistance);
						return;
					}

					runnerStatus.NeedBackRun = false;
					runnerStatus.BackRun = false;
					runnerStatus.IsStop = true;
					this.LastRunnerStopTime = this.GameData.AllDefensePassedSecond;

					// A stopped runner on a ball already down may set off again at once.
					if (!this.GameData.IsBattedBallFlying)
						this.UpdateRunnerStatusForForwardOrBack(runnerStatus);
				}
			}
		}

		/// <summary>
		/// Time for the next leg: a full base from a stop or a fresh arrival, or the time left when
		/// he is already moving.
		/// </summary>
		private void UpdateRunnerStatusForForwardOrBack(RunnerStatus runnerStatus)
		{
			int remainingTimeToNextBase;
			
			if (runnerStatus.IsStop || runnerStatus.RemainingTimeToNextBase == 0)
				remainingTimeToNextBase = GetRemainingTimeToNextBase(runnerStatus.Run, Constants.BaseDistance);
			else
				remainingTimeToNextBase = runnerStatus.RemainingTimeToNextBase;

			this.UpdateRunnerStatusForForwardOrBack(runnerStatus, remainingTimeToNextBase);
		}

		/// <summary>
		/// Decides whether a forward runner goes on or holds. A runner running back is left alone.
		/// He holds when any runner ahead has a final target short of home at or before this
		/// runner's next base; for example, a leading runner bound for 2 stops a runner whose next
		/// base is 2.
		/// </summary>
		private void UpdateRunnerStatusForForwardOrBack(RunnerStatus runnerStatus, int remainingTimeToNextBase)
		{
			if (runnerStatus.BackRun)
				return;

			int nextBase = runnerStatus.OverBaseCount + 1;
			if (this.GameData.AllRunnerStatus.Where(r => r.RunnerNumber > runnerStatus.RunnerNumber).Any(
				preRunner => preRunner.FinalTargetBase < 4 && preRunner.FinalTargetBase <= nextBase))
			{
				//前のランナーが止まっているので自分も止まる
				this.SetRunnerStatusForStopOrBack(runnerStatus);
			}
			else
			{
				// At second zero of the play the runner must go regardless: a steal, a gamble
				// start from third, or a bunt.
				bool needThrow = (this.GameData.AllDefensePassedSecond == 0 && ((runnerStatus.IsSteal && nextBase == runnerStatus.RunnerNumber + 1) || (this.GameData.CurrentBattingGambleStart && this.IsBattedBallMode && runnerStatus.RunnerNumber == Constants.ThirdBase) || (this.GameData.CurrentBattingSwingData.BattingSwingKind == BattingSwingKind.Bunt && this.IsBattedBallMode)));
				int throwFinishTime = this.GetThrowFinishTime(nextBase);
				// A positive margin means the runner reaches the base before the defense can touch
				// it.
				int marginTime = throwFinishTime - remainingTimeToNextBase;

				//キャッチしてたらタッチアウトになるか確認
				if (this.GameData.AllDefensePassedSecond == 0 && !this.CanCatchFly)
				{
					GameMemberAbility memberAbility = this.GameData.GetDefenseMemberAbility(this.CatchPosition);

					if (memberAbility.GameMember.Wisdom >= 14 || nextBase == Constants.FirstBase)
					{
						runnerStatus.CanReachNextBase = (marginTime > 0);
					}
					else
					{
						runnerStatus.CanReachNextBase = (marginTime > 0 || !this.JudgeThrowForOut(memberAbility, marginTime));
					}
				}

				runnerStatus.DebugInfo = "throwFinishTime=" + throwFinishTime + ", remainingTimeToNextBase=" + remainingTimeToNextBase;
				if (this.JudgeForwardRun(runnerStatus, runnerStatus.OverBaseCount + 1, marginTime) || needThrow)
				{
					runnerStatus.RemainingTimeToNextBase = remainingTimeToNextBase;
					runnerStatus.IsStop = false;
					runnerStatus.BackRun = false;
					// FinalTargetBase then says how far he means to go, and runners behind him use
					// it to decide whether they must hold.
					runnerStatus.FinalTargetBase = this.GetFinalTargetBase(runnerStatus, marginTime);
				}
				else
				{
					this.SetRunnerStatusForStopOrBack(runnerStatus);
				}
			}
		}

		/// <summary>
		/// Whether to run for targetBase. With two outs at the start of a batted ball a runner
		/// always takes his next base, and a forced runner always goes. A runner who is behind goes
		/// only for home with two outs, not on a pass ball, when JudgeCorrectRun is false. A runner
		/// who is ahead goes when his margin clears JudgeCorrectRun or when it is home with two
		/// outs.
		/// </summary>
		private bool JudgeForwardRun(RunnerStatus runnerStatus, int targetBase, int marginTime)
		{
			if (this.GameData.AllDefensePassedSecond == 0 && this.IsBattedBallMode)
			{
				if (this.GameData.OutCount == 2 && targetBase == runnerStatus.RunnerNumber + 1)
				{
					return true;
				}
			}

			GameMemberAbility memberAbility = runnerStatus.MemberAbility;

			if (this.IsForceOut(targetBase) && targetBase == runnerStatus.RunnerNumber + 1)
			{
				return true;
			}
			else if (marginTime <= 0)
			{
				if (this.GameData.OutCount == 2 && targetBase == Constants.HomeBase && !this.GameData.LatestPitchingBallResult.BattedBall.IsPassBall)
				{
					bool judgeThrowForOut = this.JudgeCorrectRun(memberAbility, marginTime);
					if (!judgeThrowForOut)
					{
						return true;
					}
				}
			}
			else
			{
				if (this.JudgeCorrectRun(memberAbility, marginTime) || (this.GameData.OutCount == 2 && targetBase == Constants.HomeBase))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The lead must be at least a wisdom-based limit drawn from max(CatchTime × 0.3, 30);
		/// CatchTime 150 gives a baseline of 45.
		/// </summary>
		private bool JudgeCorrectRun(GameMemberAbility memberAbility, int marginTime)
		{
			double baseSecond = Math.Max(this.CatchTime * 3.0 / 10, 30.0);
			int marginLowerLimit = (int)GameMemberAbility.GetLowerValue(memberAbility.Wisdom, baseSecond);
			if (Math.Abs(marginTime) >= marginLowerLimit)
				return true;

			return false;
		}

		/// <summary>
		/// Pushes the target one base at a time, taking a full base of run time off the margin for
		/// each, until JudgeForwardRun refuses. With a margin of 25 and 10 seconds per base, the
		/// next base is judged at 15 and the one after at 5.
		/// </summary>
		private int GetFinalTargetBase(RunnerStatus runnerStatus, int marginTime)
		{
			Assertion.Assert(!runnerStatus.IsStop && !runnerStatus.BackRun, "!runnerStatus.IsStop && !runnerStatus.BackRun");

			int finalTargetBase = runnerStatus.TargetBase;
			for (int targetBase = finalTargetBase + 1; targetBase <= Constants.HomeBase; targetBase++)
			{
				marginTime -= DefenseActionManager.GetRemainingTimeToNextBase(runnerStatus.Run, Constants.BaseDistance);
				if (!this.JudgeForwardRun(runnerStatus, targetBase, marginTime))
					break;

				finalTargetBase = targetBase;
			}

			return finalTargetBase;
		}

		/// <summary>
		/// Seconds to run a distance, rounded up: distance 27 at an effective speed of 2.5 gives
		/// 11.
		/// </summary>
		private static int GetRemainingTimeToNextBase(double runAbilityValue, double distance)
		{
			double speed = runAbilityValue * Constants.RunSpeedOffSet;
			return (int)Math.Ceiling(distance / speed);
		}

		/// <summary>
		/// Stops a runner who is standing on a base and owes no return. Otherwise a runner past
		/// home plate's start turns back, and the time to go back is the full leg minus the time
		/// left, so 3 seconds short of the next base on a 10-second leg means 7 seconds back.
		/// Runners behind him whose target is at or beyond his are then stopped or turned back too.
		/// </summary>
		private void SetRunnerStatusForStopOrBack(RunnerStatus runnerStatus)
		{
			if (runnerStatus.RemainingTimeToNextBase <= 0 && !runnerStatus.NeedBackRun)
			{
				runnerStatus.BackRun = false;
				runnerStatus.IsStop = true;

				this.LastRunnerStopTime = this.GameData.AllDefensePassedSecond;
			}
			else
			{
				// A runner who has not passed any base yet (OverBaseCount 0) keeps his current
				// state here.
				if (runnerStatus.OverBaseCount >= 1)
				{
					runnerStatus.IsStop = false;
					if (!runnerStatus.BackRun)
					{
						runnerStatus.BackRun = true;
						int totalTime = GetRemainingTimeToNextBase(runnerStatus.Run, Constants.BaseDistance);
						runnerStatus.RemainingTimeToNextBase = totalTime - runnerStatus.RemainingTimeToNextBase;
					}
				}
			}

			//バックランによる前走者のストップ
			IEnumerable<RunnerStatus> allPreRunners = this.GameData.AllRunnerStatus.Where(
				r => r.RunnerNumber < runnerStatus.RunnerNumber && r.TargetBase >= runnerStatus.TargetBase && !r.BackRun);
			foreach (RunnerStatus preBackRunner in allPreRunners)
			{
				this.SetRunnerStatusForStopOrBack(preBackRunner);
			}
		}

		/// <summary>
		/// Seconds from now until the defense can touch targetBase, built from the current phase:
		/// time to field, prepare, turn, throw and tag. A tag adds 5 seconds unless the base is a
		/// force, and WaitingRunner or Finished give 0.
		/// </summary>
		private int GetThrowFinishTime(int targetBase)
		{
			int finishTime = 0;
			int throwTimeToTouch = this.IsForceOut(targetBase) ? 0 : 5;
			switch (this.GameData.DefenseTermKind)
			{
				case DefenseTermKind.ChasingBall:
					{
						GameMemberAbility catchGameMemberAbility = this.GameData.GetDefenseMemberAbility(this.CatchPosition);
						finishTime += this.CatchTime - this.GameData.DefenseTermPassedSecond;
						finishTime += GetThrowPrepareTime(CatchPosition);
						// finishTime already holds the fielding and prepare time, so the
						// base-cover wait is measured from that point.
						finishTime += GetThrowTimeFromTurnToTouch(targetBase, this.CatchPosition, this.CatchPoint, catchGameMemberAbility, finishTime);
					}
					break;

				case DefenseTermKind.KeepingBall:
					{
						GameMemberAbility keepGameMemberAbility = this.GameData.GetDefenseMemberAbility(this.GameData.BallKeepingPosition);
						finishTime += this.GetThrowPrepareTime(this.GameData.BallKeepingPosition) - this.GameData.DefenseTermPassedSecond;
						finishTime += GetThrowTimeFromTurnToTouch(targetBase, this.GameData.BallKeepingPosition, this.GameData.BallPoint, keepGameMemberAbility, finishTime);
					}
					break;

				case DefenseTermKind.TurningforThrow:
					{
						finishTime += GetTurningForThrowTime(this.CatchPosition, targetBase, this.GameData.BallPoint) - this.GameData.DefenseTermPassedSecond;
						finishTime += this.GetThrowBallReachTime(targetBase, this.GameData.BallKeepingPosition, this.GameData.BallPoint);
						finishTime += throwTimeToTouch;
					}
					break;

				case DefenseTermKind.Throwing:
					{
						finishTime += this.ThrowReachTime - this.GameData.DefenseTermPassedSecond;
						finishTime += throwTimeToTouch;
					}
					break;

				case DefenseTermKind.ReadyingTouch:
					{
						finishTime += throwTimeToTouch - this.GameData.DefenseTermPassedSecond;
					}
					break;
			}

			return finishTime;
		}

		/// <summary>
		/// Cheers first, while the score still shows the value from before the run, then scores the
		/// run and removes the runner. A run outside a batted ball carries no RBI, and a walk-off
		/// or mercy lead ends the play.
		/// </summary>
		private void AddScore(int runnerNumber)
		{
			this.SetCheeringByAddScore();

			this.GameData.AddRunScore(this.GameData.GetRunnerMember(runnerNumber));

			if (!this.IsBattedBallMode)
				this.GameData.LatestRibby = 0;

			this.GameData.SetRunnerStatus(runnerNumber, null);
			this.AddedRunScore?.Invoke();

			if (this.IsEndGame())
				this.GameData.DefenseTermKind = DefenseTermKind.Finished;
		}

		//ランナーオブジェクトを元にランナーリストを一塁、二塁、三塁に整理
		private void UpdateAllRunnerMemberInternal()
		{
			if (this.GameData.OutCount == 3)
				return;

			for (int baseKind = Constants.ThirdBase; baseKind >= Constants.FirstBase; baseKind--)
			{
				RunnerStatus runner = this.GameData.AllRunnerStatus.FirstOrDefault(r => r.OverBaseCount == baseKind);
				if (runner != null)
				{
					this.GameData.SetRunnerMember((BaseKind)baseKind, runner.MemberAbility.GameMember);
                    runner.RunnerNumber = baseKind;
				}
				else
				{
					this.GameData.SetRunnerMember((BaseKind)baseKind, null);
				}
			}
		}

		/// <summary>
		/// Compares the holder's prepare time with the time he has held the ball in this phase.
		/// </summary>
		private bool FinishedKeepingBall()
		{
			return (GetThrowPrepareTime(GameData.BallKeepMemberAbirity, this.GameData) - this.GameData.DefenseTermPassedSecond <= 0);
		}

		/// <summary>
		/// Negative once the holder is ready to throw.
		/// </summary>
		public int GetRemainingPrepareTime()
		{
			return GetThrowPrepareTime(GameData.BallKeepMemberAbirity, this.GameData) - this.GameData.DefenseTermPassedSecond;
		}

		public bool FinishedTurningForThrow()
		{
			return (Constants.TurnForThrowTime - this.GameData.DefenseTermPassedSecond <= 0);
		}

		private int GetThrowPrepareTime(DefensePosition defensePosition)
		{
			return GetThrowPrepareTime(this.GameData.GetDefenseMemberAbility(defensePosition), this.GameData);
		}

		/// <summary>
		/// Prepare time before a throw: an infielder takes 8 plus a Throw-based term (base 60),
		/// halved under a bunt shift on a bunt, and an outfielder takes 30 plus a Throw-based term
		/// (base 90), halved when the outfield is drawn in. Halving uses integer division, so 15
		/// becomes 7. The Throwing special takes off 8, floored at zero, for everyone except the
		/// catcher.
		/// </summary>
		public static int GetThrowPrepareTime(GameMemberAbility memberAbility, GameData gameData)
		{
			int prepareTime = 0;

			if (memberAbility.DefensePosition.IsInFielder())
			{
				prepareTime += 8;
				prepareTime += (int)GameMemberAbility.GetLowerValue(memberAbility.Throw, 60.0);

				if (gameData.BuntShift && gameData.CurrentBattingBunt)
					prepareTime /= 2;
			}
			else
			{
				prepareTime += 30;
				prepareTime += (int)GameMemberAbility.GetLowerValue(memberAbility.Throw, 90.0);

				if (gameData.OutFielderDrawIn)
					prepareTime /= 2;
			}

			if (memberAbility.MemberFielderAbility.SpecialFielderAbility == Model.PlayerData.Enum.SpecialFielderAbility.Throwing && memberAbility.DefensePosition != DefensePosition.Catcher)
			{
				prepareTime -= 8;

				if (prepareTime < 0)
					prepareTime = 0;
			}

			return prepareTime;
		}

		private int GetTurningForThrowTime(DefensePosition position, int targetBase, MPoint throwStartPoint)
		{
			GameMemberAbility memberAbility = this.GameData.GetDefenseMemberAbility(position);
			if (this.NeedTurnForThrow(memberAbility, targetBase, throwStartPoint))
				return Constants.TurnForThrowTime;
			else
				return 0;
		}

		/// <summary>
		/// Only the pitcher and the infielders can need a turn. A left-hander throwing to first
		/// turns, as does anyone throwing to second on a bunt; a right-handed pitcher or first
		/// baseman turns to throw to third, and a right-handed second baseman does too when the
		/// batter hit right-handed.
		/// </summary>
		private bool NeedTurnForThrow(GameMemberAbility throwMemberAbility, int targetBase, MPoint throwStartPoint)
		{
			if (throwMemberAbility.DefensePosition != DefensePosition.Pitcher && throwMemberAbility.DefensePosition != DefensePosition.First && throwMemberAbility.DefensePosition != DefensePosition.Second &&
				throwMemberAbility.DefensePosition != DefensePosition.Third && throwMemberAbility.DefensePosition != DefensePosition.Short)
				return false;

			if (throwMemberAbility.GameMember.Player.IsLeftThrow && targetBase == Constants.FirstBase)
				return true;
			if (this.GameData.CurrentBattingBunt && targetBase == Constants.SecondBase)
				return true;
			if (!throwMemberAbility.GameMember.Player.IsLeftThrow && targetBase == Constants.ThirdBase)
			{
				if (throwMemberAbility.DefensePosition == DefensePosition.Pitcher || throwMemberAbility.DefensePosition == DefensePosition.First)
					return true;
			}
			if (!throwMemberAbility.GameMember.Player.IsLeftThrow && targetBase == Constants.ThirdBase && throwMemberAbility.DefensePosition == DefensePosition.Second &&
				this.GameData.LatestPitchingBallResult != null && this.GameData.LatestPitchingBallResult.BattedBall.RightBatting)//左打者のセカンドがいきなり三塁にタッチは経験お化けしかできないので除外
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True only at phase second 30, while an outfielder with Defense below 19 is still
		/// preparing to throw.
		/// </summary>
		public bool IsMotionStartingTimeForOutFielder()
		{
			if (this.GameData.DefenseTermKind != DefenseTermKind.KeepingBall || !this.GameData.BallKeepMember.DefensePosition.IsOutFielder())
				return false;

			if (this.GameData.BallKeepMemberAbirity.Defense >= 19)
				return false;

			int prepareTime = GetThrowPrepareTime(this.GameData.BallKeepMemberAbirity, this.GameData);
			if (this.GameData.DefenseTermPassedSecond == 30 && prepareTime > this.GameData.DefenseTermPassedSecond)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Picks and stores the throw base. It returns false when no runner is moving, and with
		/// runners on exactly first and second in a steal it throws to third.
		/// </summary>
		private bool DecideThrowBase(out bool needTurnForThrow)
		{
			int throwTargetBase = this.GetThrowTargetBase();

			//ランナーがすべてストップしている場合はプレー終了
			if (throwTargetBase == 0)
			{
				needTurnForThrow = false;
				return false;
			}

			this.ThrowTargetBase = throwTargetBase;

			if(IsStealMode && GameData.AllRunnerMembers.Count == 2 && GameData.SecondRunnerMember != null && GameData.FirstRunnerMember != null)
            {
				this.ThrowTargetBase = 3;
            }

			needTurnForThrow = this.NeedTurnForThrow(GameData.BallKeepMemberAbirity, this.ThrowTargetBase, this.GameData.BallPoint);
			if (needTurnForThrow)
			{
				this.TurnForThrow?.Invoke();
			}

			return true;
		}

		//ボールを持ってどのターゲットにランを送るベースを決める
		//各ランナーのアウトフォースと停止している場合は進行可能を確認し、メンバーの実力でアウトに取れると判断した場合を抽出して、
		//アウトにしやすいベースに投げる。
		//投げる候補がある場合で1アウト目の場合は逆シチュエーションのダブルプレーにならないようにセカンド、投げる候補がない場合は一番ベース日数が大きいベースに投げる。
		private int GetThrowTargetBase()
		{
			IEnumerable<RunnerStatus> activeRunners = this.GameData.AllRunnerStatus.Where(r => !r.IsStop);
			if (!activeRunners.Any())
			{
				this.GameData.DefenseTermKind = DefenseTermKind.Finished;
				return 0;
			}
			if (TryGetTwo())
			{
				return Constants.SecondBase;
			}

			GameMemberAbility catchGameMemberAbility = this.GameData.BallKeepMemberAbirity;
			DefensePosition catchPosition = this.GameData.BallKeepingPosition;
			MPoint catchPoint = this.GameData.BallPoint;
			bool hasRetired = false;
			int judgementTargetBase = Constants.FirstBase;
			Dictionary<int, int> targetBaseRemainingTime = new Dictionary<int, int>();
			// Margin here is throw time minus the runner's time to his final base, so a negative
			// value means the ball gets there first. Runners go in target order, so the highest
			// base judged an out becomes judgementTargetBase, and a later runner with the same
			// final base overwrites its dictionary entry.
			foreach (RunnerStatus runnerStatus in activeRunners.OrderBy(r => r.TargetBase))
			{
				int targetBase = runnerStatus.FinalTargetBase;
				int throwFinishTime = this.GetThrowTimeFromTurnToTouch(targetBase, catchPosition, catchPoint, catchGameMemberAbility, 0);
				int moveSecond = runnerStatus.RemainingTimeToFinalBase;
				int marginTime = throwFinishTime - moveSecond;

				targetBaseRemainingTime[targetBase] = marginTime;

				if (marginTime < 0)
				{
					bool judgeThrowForOut = this.JudgeThrowForOut(catchGameMemberAbility, marginTime);
					if (judgeThrowForOut)
					{
						hasRetired = true;
						judgementTargetBase = targetBase;
					}
				}
				else if (targetBase == Constants.HomeBase && this.GameData.RunScoreDeltaForAttackTeam <= 0 && this.GameData.RunScoreDeltaForAttackTeam >= -1 && catchPosition == this.CatchPosition)
                {
					if (!this.JudgeThrowForOut(catchGameMemberAbility, marginTime))
					{
						hasRetired = true;
						judgementTargetBase = targetBase;
						this.IsFieldersChoice = true;
					}
				}

			}

			if (hasRetired)
			{
				// With two outs, first base open and a force at first, the throw goes to first.
				if (this.GameData.OutCount == 2 && this.GameData.FirstRunnerStatus == null && this.GameData.SecondRunnerStatus != null && this.GameData.ThirdRunnerStatus != null && this.IsForceOut(Constants.FirstBase))
				{
					return Constants.FirstBase;
				}
                else if (this.GameData.OutCount == 2 && this.GameData.FirstRunnerStatus == null && 
					((this.GameData.SecondRunnerStatus != null && this.GameData.ThirdRunnerStatus == null) || (this.GameData.SecondRunnerStatus == null && this.GameData.ThirdRunnerStatus != null)) &&
					this.IsForceOut(Constants.FirstBase))
                {
					return Constants.FirstBase;
                }
                else if (this.GameData.OutCount == 2)
				{
					//2アウトのときは必ずアウトにできるベースの中で一番ベースが近いランナーを対象にする
					KeyValuePair<int, int> finalTargetBase = targetBaseRemainingTime.OrderBy(t => t.Value).First();
					return finalTargetBase.Key;
				}
				return judgementTargetBase;
			}

			if (catchPosition.IsInFielder())
			{
				// Without a sure out, a smart infielder takes the smallest margin, and any other
				// infielder takes the lowest base.
				if (catchGameMemberAbility.GameMember.Wisdom >= 14)
				{
					KeyValuePair<int, int> finalTargetBase = targetBaseRemainingTime.OrderBy(t => t.Value).First();
					return finalTargetBase.Key;
				}
				else
				{
					KeyValuePair<int, int> finalTargetBase = targetBaseRemainingTime.OrderBy(t => t.Key).First();
					return finalTargetBase.Key;
				}
			}
			else
			{
				// An outfielder throws home for the lead runner when that runner is ahead by an
				// unconfirmed margin, or when a game-ending run is tied up; otherwise he throws to
				// second.
				int trueTargetBase = activeRunners.OrderByDescending(r => r.RunnerNumber).First().FinalTargetBase;
				int marginTime = targetBaseRemainingTime[trueTargetBase];
				if (trueTargetBase == Constants.HomeBase && marginTime > 0 && !JudgeThrowForOut(catchGameMemberAbility, marginTime))
				{
					return trueTargetBase;
				}
				else if (trueTargetBase == Constants.HomeBase && this.GameData.IsGoodByInning && this.GameData.RunScoreDeltaForAttackTeam == 0)
				{
					return trueTargetBase;
				}
			}

			return Constants.SecondBase;
		}

		/// <summary>
		/// The margin must reach a wisdom-based limit drawn from max(CatchTime × 0.4, 40);
		/// CatchTime 200 gives a baseline of 80.
		/// </summary>
		private bool JudgeThrowForOut(GameMemberAbility memberAbility, int marginTime)
		{
			double baseSecond = Math.Max(this.CatchTime * 4.0 / 10, 40.0);
			int marginLowerLimit = (int)GameMemberAbility.GetLowerValue(memberAbility.Wisdom, baseSecond);
			if (Math.Abs(marginTime) >= marginLowerLimit)
				return true;

			return false;
		}

		/// <summary>
		/// Tries a double play through second: force the runner from first at second, then relay to
		/// first ahead of the batter. It needs fewer than two outs, a runner on first not yet past
		/// second, the batter not yet at first, the ball still with the original fielder and no fly
		/// out, and no runner on third with nobody out.
		/// </summary>
		private bool TryGetTwo()
		{
			if (this.GameData.OutCount == 2 || this.GameData.FirstRunnerMember == null || this.GameData.AllRunnerMembers.Count < 2 ||
				this.GameData.BallKeepingPosition != this.CatchPosition || this.GameData.FirstRunnerStatus == null || this.GameData.FirstRunnerStatus.OverBaseCount >= 2 ||
				this.GameData.BatterRunnerStatus == null || this.GameData.BatterRunnerStatus.OverBaseCount >= 1 || this.CurrentFlyOut)
				return false;

			if (this.GameData.OutCount == 0 && this.GameData.ThirdRunnerMember != null)
				return false;

			int marginTime = 0;
			//ファーストのフォースアウトがとれるか
			int finalTargetBase = Constants.SecondBase;

			GameMemberAbility catchGameMemberAbility = this.GameData.BallKeepMemberAbirity;
			DefensePosition catchPosition = this.GameData.BallKeepingPosition;
			MPoint catchPoint = this.GameData.BallPoint;
			RunnerStatus runnerStatus = this.GameData.FirstRunnerStatus;

			int throwFinishTime = this.GetThrowTimeFromTurnToTouch(finalTargetBase, catchPosition, catchPoint, catchGameMemberAbility, 0);
			int moveSecond = runnerStatus.RemainingTimeToNextBase;
			int totalTimeMargin = throwFinishTime - moveSecond;

			//投げた時間のうちにアウトが取れない場合は試行終了
			if (totalTimeMargin < 0 && this.JudgeThrowForOut(catchGameMemberAbility, totalTimeMargin))
				marginTime = throwFinishTime;
			else
				return false;

			//投げてから一塁に刺せるかとセカンドキャバ
			DefensePosition secondBaseCoverMemver = this.BaseCoverPosition[2];
			GameMemberAbility secondBaseCoverMemberAbility = this.GameData.GetDefenseMemberAbility(secondBaseCoverMemver);
			MPoint secondBasePoint = Constants.PointSecondBase;
			RunnerStatus firstRunnerStatus = this.GameData.BatterRunnerStatus;

			//投げて一塁にとってアウトになるか
			int doublePlayToFirstRemainTime = 0;
			int throwPrepareTime = this.GetThrowPrepareTime(secondBaseCoverMemver);
			int movePointTime = GetThrowTimeFromTurnToTouch(Constants.FirstBase, secondBaseCoverMemver, secondBasePoint, secondBaseCoverMemberAbility, marginTime + throwPrepareTime);
			int batterMoveTime = firstRunnerStatus.RemainingTimeToNextBase;
			// Step two: throw time plus the cover's prepare time plus the relay to first must beat
			// the batter's remaining run time.
			int doublePlayToFirstMarginTime = (marginTime + throwPrepareTime + movePointTime) - batterMoveTime;
			//投げた時間のうちにアウトが取れなければ試行終了
			if (doublePlayToFirstMarginTime < 0)
				doublePlayToFirstRemainTime = doublePlayToFirstMarginTime;
			else
				return false;

			//投げた時間が送球時間間に合えば取れる、当てはまらない場合は別塁で守備に移る
			return this.JudgeThrowForOut(this.GameData.BallKeepMemberAbirity, doublePlayToFirstRemainTime);
		}

		/// <summary>
		/// Time until the ball can touch targetBase. It is the throw time plus 7 when a turn is
		/// needed, but if the cover is still farther away it is the wait for him, capped by the
		/// holder's own run to the base. A tag adds 5 unless the base is a force or a runner is
		/// returning to it. Throw 6 against a cover needing 10 and a run of 8 gives 8, plus 5 for a
		/// tag.
		/// </summary>
		private int GetThrowTimeFromTurnToTouch(int targetBase, DefensePosition throwPosition, MPoint startPoint, GameMemberAbility memberAbility, int passedTime)
		{
			int throwReachTime = GetThrowBallReachTimeFromTurn(targetBase, throwPosition, startPoint, memberAbility);
			int rest = this.BaseCoverRemainingTime[targetBase] - passedTime;
			if (rest > throwReachTime)
			{
				throwReachTime = rest;
				int temp = this.GetThrowBallReachTime(targetBase, throwPosition, startPoint, true);
				if(temp < throwReachTime)
				{
					throwReachTime = temp;
				}
			}

			//ランナーがバックランした場合はタッチにかかる時間が短くなる
			if (!this.IsForceOut(targetBase) && this.GetBackRunRunner(targetBase) == null)
				throwReachTime += 5;

			return throwReachTime;
		}

		private int GetThrowBallReachTimeFromTurn(int targetBase, DefensePosition throwPosition, MPoint startPoint, GameMemberAbility memberAbility)
		{
			int allMoveTime = this.GetThrowBallReachTime(targetBase, throwPosition, startPoint);
			if (this.NeedTurnForThrow(memberAbility, targetBase, startPoint))
				allMoveTime += 7;

			return allMoveTime;
		}

		private int GetThrowBallReachTime(int targetBase, DefensePosition throwPosition, MPoint startPoint)
		{
			return this.GetThrowBallReachTime(targetBase, throwPosition, startPoint, false);
		}

		private int GetThrowBallReachTime(int targetBase, DefensePosition throwPosition, MPoint startPoint, bool runTargetBase)
		{
			GameMemberAbility memberAbility = this.GameData.GetDefenseMemberAbility(throwPosition);

			return GetThrowBallReachTime(targetBase, memberAbility, startPoint, runTargetBase);
		}

		/// <summary>
		/// Throw speed is Throw times ThrowBallSpeedOffSet, scaled again for outfielders, or the
		/// fielder's RunSpeed when he carries the ball himself. A distance of 30 at speed 4 gives
		/// Ceiling(7.5) = 8, and the result is never below 1.
		/// </summary>
		static public int GetThrowBallReachTime(int targetBase, GameMemberAbility memberAbility, MPoint startPoint, bool runTargetBase)
		{
			double throwSpeed;
			if (!runTargetBase)
			{
				throwSpeed = memberAbility.Throw * Constants.ThrowBallSpeedOffSet;
				if (memberAbility.DefensePosition.IsOutFielder())
					throwSpeed *= Constants.ThrowBallSpeedOffSetByOutFileder;
			}
			else
			{
				throwSpeed = memberAbility.RunSpeed;
			}

			return Math.Max((int)Math.Ceiling((Data.GameData.GetBasePoint(targetBase) - startPoint).Length / throwSpeed), 1);
		}

		/// <summary>
		/// Starts the throw. When the cover would reach the base after the ball, the holder carries
		/// it himself if that is faster, becoming the cover; otherwise nothing is thrown and the
		/// decision repeats on a later tick.
		/// </summary>
		private void ExecuteThrow()
		{
			//他のランナーが当たりにボールを投じられるか
			bool isRunnerThrow = false;
			if (!this.FinishedBaseCover(this.ThrowTargetBase))
			{
				int targetBase = this.ThrowTargetBase;
				DefensePosition throwPosition = this.GameData.BallKeepingPosition;
				MPoint startPoint = this.GameData.BallPoint;
				int throwReachTime = this.GetThrowBallReachTime(targetBase, throwPosition, startPoint);
				int rest = this.BaseCoverRemainingTime[this.ThrowTargetBase];

				if (rest > throwReachTime)
				{
					throwReachTime = rest;
					int runnerThrowReachTime = this.GetThrowBallReachTime(targetBase, throwPosition, startPoint, true);
					if (runnerThrowReachTime < throwReachTime)
					{
						isRunnerThrow = true;
						this.SetBaseCoverPosition(this.ThrowTargetBase, this.GameData.BallKeepingPosition);
					}
					else
					{
						return;
					}
				}
			}

			this.ThrowPosition = this.GameData.BallKeepingPosition;
			this.ThrowStartPoint = this.GameData.BallPoint;
			this.ThrowReachTime = this.GetThrowBallReachTime(this.ThrowTargetBase, this.GameData.BallKeepingPosition, this.ThrowStartPoint, isRunnerThrow);
			this.ThrowTargetPoint = Data.GameData.GetBasePoint(this.ThrowTargetBase);
			
			this.GameData.DefenseTermKind = DefenseTermKind.Throwing;

			//キャッチ動作間でランナーがストップアウトになった場合特定条件下で走者の位置が最後に止まっていたランナーの後ろに飛ぶ事があるので阻止
			foreach (RunnerStatus runnerStatus in this.GameData.AllRunnerStatus)
			{
				if (runnerStatus.IsStop)
					UpdateRunnerStatusForForwardOrBack(runnerStatus);
			}

			this.ThrowBall?.Invoke();
		}

		/// <summary>
		/// Moves the ball in a straight line by elapsed time; with a 4-second throw it is halfway
		/// at second 2. On arrival the base cover holds the ball and the play at the base is
		/// judged.
		/// </summary>
		private void MoveThrowBall()
		{
			Vector way = this.ThrowTargetPoint - this.ThrowStartPoint;
			Vector move = new Vector(way.X * this.GameData.DefenseTermPassedSecond / this.ThrowReachTime, way.Y * this.GameData.DefenseTermPassedSecond / this.ThrowReachTime);
			this.GameData.BallPoint = this.ThrowStartPoint + move;

			if (this.GameData.DefenseTermPassedSecond >= this.ThrowReachTime)
			{
				this.GameData.BallKeepingPosition = this.GetBaseCoverPosition(this.ThrowTargetBase);
				this.UpdateByThrowFinish(this.ThrowTargetBase);
			}
		}

		/// <summary>
		/// Judges the play at the base reached by the throw. A runner already there is safe. On a
		/// force, the highest-numbered runner not yet past the base is out. A runner returning to
		/// that base is doubled off. A runner still on his way leads to ReadyingTouch, and
		/// otherwise the defense looks for another target.
		/// </summary>
		private void UpdateByThrowFinish(int targetBase)
		{
			if (this.GameData.AllRunnerStatus.Where(a => a.TargetBase == targetBase && a.RemainingTimeToNextBase <= 0).Any())
			{
				this.JudgedSafeOrOut?.Invoke(true);
				this.JudgeAnotherThrowTaget();
				return;
			}

			if (this.IsForceOut(targetBase))
			{
				//アウトなのに残ってるランナーは戻ってきた直後のランナーのはず
				RunnerStatus runnerStatus = this.GameData.AllRunnerStatus.Where(r => r.OverBaseCount < targetBase).OrderByDescending(r => r.RunnerNumber).First();
				this.SetOutRunner(runnerStatus, this.ThrowPosition);

				this.JudgeAnotherThrowTaget();
				return;
			}

			RunnerStatus backRunRunner = this.GetBackRunRunner(targetBase);
			if (backRunRunner != null)
			{
				this.SetOutRunner(backRunRunner, this.ThrowPosition);

				this.JudgeAnotherThrowTaget();
				return;
			}

			if (this.GameData.AllRunnerStatus.Count(r => r.TargetBase == targetBase && !r.IsStop) > 0)
			{
				//送球した先にランナーがいて、アウトにならない場合は友鞘で追いかける
				this.GameData.DefenseTermKind = DefenseTermKind.ReadyingTouch;
			}
			else
			{
				//送球した先にランナーがいないので外野へ送球しない限りプレー終了
				this.JudgeAnotherThrowTaget();
			}
		}

		/// <summary>
		/// Any runner still moving sends the play back to KeepingBall for a new throw decision;
		/// otherwise the play ends.
		/// </summary>
		private void JudgeAnotherThrowTaget()
		{
			if (!this.GameData.AllRunnerStatus.Where(r => !r.IsStop).OrderByDescending(r => r.TargetBase).Any())
			{
				this.GameData.DefenseTermKind = DefenseTermKind.Finished;
			}
			else
			{
				this.GameData.DefenseTermKind = DefenseTermKind.KeepingBall;
			}
		}

		/// <summary>
		/// Base N is a force when at least N runner statuses have not yet passed it: OverBaseCount
		/// values 0 and 1 make base 2 a force (2 ≥ 2) but not base 3.
		/// </summary>
		private bool IsForceOut(int targetBase)
		{
			return (this.GameData.AllRunnerStatus.Count(r => r.OverBaseCount < targetBase) >= targetBase);
		}

		/// <summary>
		/// Finds the runner flagged to return to the base he started from, which is the runner a
		/// throw to that base doubles off.
		/// </summary>
		private RunnerStatus GetBackRunRunner(int targetBase)
		{
			return this.GameData.AllRunnerStatus.FirstOrDefault(r => r.NeedBackRun && r.RunnerNumber == targetBase);
		}
	}
}
