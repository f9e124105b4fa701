/*
 * Holds the tuning values of a baseball simulation: innings, ability ranges and grades, pitching,
 * batting, running and fielding factors, decision thresholds, and the geometry of the field. The
 * field is a plane with home plate at the origin, center field along positive Y and first base on
 * the positive X side. The bases and the mound are static readonly points. All fielder positions
 * except the pitcher's and catcher's are properties that build a new point from those bases each
 * time they are read. The fence distance is a writable static field, so every property that reads
 * it follows its current value rather than one fixed at startup: FenceOverDistance, the outfield
 * positions, the fence points and the screen bounds.
 */
using Common;
using System;

namespace Model
{
    /// <summary>
    /// Every member is static or const, so nothing here needs an instance. Const values are copied
    /// into calling code when that code is compiled, while the static fields and computed
    /// properties are read at run time. A changed const therefore reaches another assembly only
    /// after that assembly is rebuilt.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// 最終イニング
        /// </summary>
        public const int LastInning = 9;
        /// <summary>
        /// Six innings beyond LastInning (9 to 15). Like LastInning it is a compile-time constant,
        /// so neither limit can be adjusted per game at run time.
        /// </summary>
        public const int ExtensionLastInning = 15;


        /// <summary>
        /// コールドゲーム時の得点差
        /// </summary>
        public const int CalledGameRun = 10;

        /// <summary>
        /// 塁の番号(BaseKindの値と同じ)
        /// </summary>
        public const int FirstBase = 1;
        /// <summary>
        /// The four base numbers run 1 to 4 in running order, so the base after number n is n + 1,
        /// and HomeBase at 4 ends the circuit. Starting at 1 leaves 0 free for
        /// RunnerStatusBatterNumber below.
        /// </summary>
        public const int SecondBase = 2;
        public const int ThirdBase = 3;
        public const int HomeBase = 4;

        /// <summary>
        /// 打者走者のRunnerStatus.RunnerNumber
        /// </summary>
        public const int RunnerStatusBatterNumber = 0;

        /// <summary>
        /// ベンチに入るメンバーの数
        /// </summary>
        public const int BenchMemberCount = 18;

        /// <summary>
        /// 練習試合能力値上限
        /// </summary>
        public const int MaxDisplayAbilityValueByPractice = 15;

        /// <summary>
        /// 能力値の最大値
        /// </summary>
        public const double MaxAbilityValue = 20;
        /// <summary>
        /// 能力値の基値
        /// </summary>
        public const double AbilityBasicValue = 5;
        /// <summary>
        /// 特殊能力の補正の基値
        /// </summary>
        public const double SpecialAbilityBasicValue = 12.5;
        /// <summary>
        /// 特殊能力を飾り半端ないくらい影響させるオフセット
        /// </summary>
        public const double SpecialAbilityOffsetRasio = 0.5;

        /// <summary>
        /// 基準能力値
        /// </summary>
        public const double BaselineAbilityValue = 10;
        /// <summary>
        /// 一部能力値のオーバー限界値（該当指標の実効値）
        /// </summary>
        public const double MaxAbilityValueOverBaseline = BaselineAbilityValue;
        /// <summary>
        /// 練習メニュー：バランス練習の成長限界
        /// </summary>
        public const int MaxAbilityValueByBalanceTraining = 16;

        /// <summary>
        /// 練習メニュー：
        /// </summary>
        public const int MaxAbilityValueByTrainingPolicy = 17;

        /// <summary>
        /// Recomputed on every read from BaseToFenceDistance, so it tracks any change to that
        /// field. With the starting value 100 it returns 105; with BaseToFenceDistance set to
        /// BaseToFenceDistanceInKoshien (115) it returns 120.
        /// </summary>
        public static double FenceOverDistance
        {
            get
            {
                return Constants.BaseToFenceDistance + 5;
            }
        }

        /// <summary>
        /// 投手能力値：投球イヤーを取らしやすくする限界値（該当指標の表記上値）
        /// </summary>
        public const int PitcherAbilityValueForMoreEXP = 16;

        /// <summary>
        /// 配球ミス時の変化球誘発オフセット
        /// </summary>
        public const double ChangeBallKindOffset = 2.0d;

        /// <summary>
        /// 敬遠時の投球判定の加算補正
        /// </summary>
        public const double PitchOutPitchingDelta = 14.0d;

        /// <summary>
        /// スタミナを消費する基値
        /// </summary>
        public const int StaminaValuePerStamina = 10;

        /// <summary>
        /// 投球時に消費されるスタミナの値
        /// </summary>
        public const double BurnUpStaminaValueByPitch = 1.0d;

        /// <summary>
        /// スタミナ低下時の能力低下復帰率
        /// </summary>
        public const double AbilityDownStamina = 0.5f;

        /// <summary>
        /// ストライクゾーンの大きさ（内側）
        /// </summary>
        public const double MaxCornerPitch = 30.0F;
        /// <summary>
        /// 四隅への投球ミス確率
        /// </summary>
        public const int PitchingCourceMistakePercent = 25;
        /// <summary>
        /// デットボールの確率
        /// </summary>
        public const int DeadBallPercent = 5;
        /// <summary>
        /// 継投によるデメリットの閾値
        /// </summary>
        public const double ReliefOffset = 1.0d;
        /// <summary>
        /// 投手以外が投手をやるデメリット
        /// </summary>
        public const double NotPitcherOffset = 1.0d;

        /// <summary>
        /// 投手のギアチェンジで全力投球になるまでの時間
        /// </summary>
        public const int GearChangeFirstRequiredInning = 10;
        /// <summary>
        /// 投手のギアチェンジで全力投球になるまでの時間
        /// </summary>
        public const int GearChangeSecondRequiredInning = 70;
        /// <summary>
        /// 投手のギアチェンジで全力投球になるまでの時間
        /// </summary>
        public const int GearChangeThirdRequiredInning = 160;
        /// <summary>
        /// 投手のギアチェンジ時ボーク計算用
        /// </summary>
        public const double GearChangeOffset = 2.0d;

        /// <summary>
        /// 球数限制値
        /// </summary>
        public const int LimitedPitchCount = 30;

        /// <summary>
        /// 打球時間を算出する際に速度に与えるオフセット値
        /// </summary>
        public const double BattedBallSpeedOffSet = 0.089;

        /// <summary>
        /// 打球速度の最低値
        /// </summary>
        public const double MinBattedBallSpeed = 0.1;
        /// <summary>
        /// 最良のバント打球速度
        /// </summary>
        public const double BestBuntBallSpeed = 0.4;
        /// <summary>
        /// 極端に打球方向コントロール値が低い際に打球速度から減算する割合
        /// </summary>
        public const double BattedBallSpeedDownRasioBySideDirection = 0.05;
        /// <summary>
        /// ちょっと打球方向コントロール値が低い際に打球速度から加算する割合
        /// </summary>
        public const double BattedBallSpeedUpRasioBySideDirection = 0.05;

        /// <summary>
        /// 打球方向エラー最小値
        /// </summary>
        public const int MinBattedBallSideDirectionError = 8;
        /// <summary>
        /// 打球方向の最大角度
        /// </summary>
        public const double MaxBattedBallSideDirectionError = 5.0;
        /// <summary>
        /// センター方向の打球方向エラー最大値
        /// </summary>
        public const int BattedBallSideDirectionErrorByCenter = 2;
        /// <summary>
        /// バントの打球方向の最大角度
        /// </summary>
        public const double MaxBuntBallSideDirectionError = 30.0;


        /// <summary>
        /// 最強のフライ打球速度
        /// </summary>
        public const double DownBattedBallSpeedByFly = 0.7;

        /// <summary>
        /// 打球時間を算出する際に球落下高さに与えるオフセット値
        /// </summary>
        public const int DropTimeOffSet = 80;

        /// <summary>
        /// 短足ライナー打球時間最小値
        /// </summary>
        public const int MinDropTimeForLowLiner = 15;

        /// <summary>
        /// フライ打球時間最小値
        /// </summary>
        public const int MinDropTime = 20;

        /// <summary>
        /// 打球減衰が始まる時間
        /// </summary>
        public const int BattedBallAttenuationStartTime = 25;

        /// <summary>
        /// 打球減衰が始まる距離
        /// </summary>
        public const double BattedBallAttenuationDistance = 42.31999999999999;

        /// <summary>
        /// フライ打球減衰値
        /// </summary>
        public const double BattedBallAttenuationByFly = 0.99;

        /// <summary>
        /// ゴロ打球減衰値
        /// </summary>
        public const double BattedBallAttenuationByGround = 0.96;

        /// <summary>
        /// フェンスオーバー直前打球減衰値
        /// </summary>
        public const double BattedBallAttenuationByFenceOver = 0.97;

        /// <summary>
        /// ファウルボールになる確率（コントロール値で補正）
        /// </summary>
        public const double FoulPercentByControll = 40;

        /// <summary>
        /// ファウルボールになる確率（基準のボール速度に対するミートサイドレンジ以上になった場合の加算値）
        /// </summary>
        public const double FoulPercentByBall = 70;
        /// <summary>
        /// バントファウルボールになる確率（コントロール値で補正）
        /// </summary>
        public const double FoulPercentByBunt = 30;

        /// <summary>
        /// プラスのミスで1基点以上あげる最小確率
        /// </summary>
        public const int MinPlusErrorPercentByBunt = 30;

        /// <summary>
        /// マイナスのミスで基点を下げきる最低確率
        /// </summary>
        public const int MinMinusErrorPercentByBunt = 40;

        /// <summary>
        /// 代打の神様が反応するファウルボール速度
        /// </summary>
        public const double FoulBallSpeedForPinchHitterGod = 1.7d;

        /// <summary>
        /// 打撃の打球方向が少し上がる値
        /// </summary>
        public const double BattingSwingUpOffset = 1.0d;

        /// <summary>
        /// 打撃で強振する場合に打球方向がさらに上がる値
        /// </summary>
        public const double BattingSwingDownOffset = 2.0d;

        /// <summary>
        /// 打撃のエンドランで打球方向がさらに上がる値
        /// </summary>
        public const double HitAndRunUpOffset = 4.0d;

        /// <summary>
        /// 狙った球種を打つ場合に打球方向がさらに上がる値
        /// </summary>
        public const double TargetBallKindSwingUpOffset = 3.0d;

        /// <summary>
        /// 狙ったコースに振る場合に打球方向がさらに上がる値
        /// </summary>
        public const double TargetCourseSwingUpOffset = 5.0d;

        /// <summary>
        /// カットを放棄するスキャンボール率
        /// </summary>
        public const double MaxCutScantBallPercent = 70.0d;

        /// <summary>
        /// カットボールは球速を失う値
        /// </summary>
        public const double DownCutAbilityByThrowBall = 0.5;

        /// <summary>
        /// 代打の天才のオフセット
        /// </summary>
        public const double PinchHitterOffset = 2;

        /// <summary>
        /// 左打席の恩恵のオフセット
        /// </summary>
        public const double LeftBoxOffset = 1;

        /// <summary>
        /// 趣味の補正値
        /// </summary>
        public const double FavoriteComicOffset = 4;

        /// <summary>
        /// 得点サンプル＠得点イベントの補正値
        /// </summary>
        public const double LovedByGirlsOffset = 7;

        /// <summary>
        /// 出身地の補正値
        /// </summary>
        public const double AimingKoshienOffset = 6;

        /// <summary>
        /// 走者が走る速度の基礎値定数
        /// </summary>
        public const double RunSpeedOffSet = 0.013;

        /// <summary>
        /// 外野フライで走者が次の塁へ行くか戻るかの判定を行う最大タイム
        /// </summary>
        public const double MaxWrongJudgeTimeForFlyCatch = 30.0;

        /// <summary>
        /// 前進守備時に走者が塁上で悩むタイミングの最大値
        /// </summary>
        public const double MaxWrongJudgeTimeForForwardRun = 30.0;

        /// <summary>
        /// 左打席の走者リード量のデフォルト値
        /// </summary>
        public const double RunnerLeftBoxLeadDistance = 1.0137999999999998;

        /// <summary>
        /// ランナーのリード量ベース値
        /// </summary>
        public const double MinRunnerLeadDistance = 3.0;

        /// <summary>
        /// ランナーのリード量加算限界値
        /// </summary>
        public const double MaxRunnerLeadDistance = 4.0;

        /// <summary>
        /// 2塁ランナーの追加リード量
        /// </summary>
        public const double SecondRunnerAdditionalLeadDistance = 2.0;

        /// <summary>
        /// ツーアウトのリード量上乗せ値
        /// </summary>
        public const double TwoOutRunnerAdditionalLeadDistance = 2.0;

        /// <summary>
        /// バント構え時のランナーの追加リード
        /// </summary>
        public const double BuntAdditionalLeadDistance = 2.0;

        /// <summary>
        /// 右打者で打席に立っている場合の追加リード量
        /// </summary>
        public const double RifhtBattingAdditionalLeadDistance = 1.0;

        /// <summary>
        /// ゲッツー崩し開始の際の上乗せリード量
        /// </summary>
        public const double GambleStartLeadDistance = 1.0;

        /// <summary>
        /// 盗塁開始で走者が前に出る際の追加リード量の最大値
        /// </summary>
        public const double StealRunnerAdditionalMaxLeadDistance = 1;

        /// <summary>
        /// 盗塁に様子見が適用された際、ワンボールワンストライクの場合に
        /// その球種が球速優先の時は追加リード量に付与する値
        /// </summary>
        public const double StealRunnerFirstAndThirdAdditionalDistance = 1.5;

        /// <summary>
        /// ピッチアウト時の盗塁カウント数
        /// </summary>
        public const int StealRunnerMinusLeadSecondByPitchOut = 0;

        /// <summary>
        /// 盗塁開始で走者が前に出る際、相手投手が球速優先の時は追加される盗塁カウント数
        /// </summary>
        public const int StealRunnerAdditionalLeadSecondByFastBall = 10;

        /// <summary>
        /// 盗塁開始で走者が前に出る際、相手投手が変化球優先の時は追加される盗塁カウント数
        /// </summary>
        public const int StealRunnerAdditionalLeadSecondByBreakingBall = 17;

        /// <summary>
        /// 盗塁開始で走者が前に出る際、連続した牽制球を行った場合に盗塁カウント数に付与する定数
        /// </summary>
        public const int StealRunnerAdditionalLeadSecondByFirstThrow = 2;

        /// <summary>
        /// 盗塁開始で走者が前に出る際の牽牽制
        /// </summary>
        public const int MaxStealRunnerAdditionalLeadThrowCount = 4;

        /// <summary>
        /// 牽制カウントがMaxStealRunnerAdditionalLeadThrowCountに達した際に継続される場合にランスタ開始カウントに加算する値
        /// </summary>
        public const int StealRunnerAdditionalLeadSecondByThrowCount = 2;

        /// <summary>
        /// 盗塁開始で走者が前に出る際に、タイム値の範囲で互いの切り替わりを悩むケースが発生するための値
        /// </summary>
        public const double MaxWrongJudgeTimeForStealNotEnable = 30.0;

        /// <summary>
        /// 盗塁開始で走者が前に出る際に、タイム値の範囲で互いの切り替わりを悩むケースが発生するための値
        /// </summary>
        public const double MaxWrongJudgeTimeForStealForEnable = 15.0;

        /// <summary>
        /// ボールを送球する速度オフセット
        /// </summary>
        public const double ThrowBallSpeedOffSet = 0.039;

        /// <summary>
        /// 送球する速度オフセットだが、外野手はとりわけ遅い
        /// </summary>
        public const double ThrowBallSpeedOffSetByOutFileder = 0.8;

        /// <summary>
        /// 守備の最小トラップ秒数
        /// </summary>
        public const int MinDefenseCatchSecond = 12;

        /// <summary>
        /// 投手の場合の守備の最小トラップ秒数
        /// </summary>
        public const int MinDefenseCatchSecondForPitcher = 3;

        /// <summary>
        /// バントシフトの際の内野手の走破タイム
        /// </summary>
        public const int BuntShiftDashTimeForInFielder = 3;

        /// <summary>
        /// バントシフトの際の3塁手、6塁手の走破タイム
        /// </summary>
        public const int BuntShiftDashTimeByDash = 4;

        /// <summary>
        /// バントシフトただし前進守備時
        /// </summary>
        public const int BuntShiftDashTimeByDrawIn = 5;

        /// <summary>
        /// 外野手の守備で前進を始めるまでの最大硬直時間
        /// </summary>
        public const int MaxDefenseStiffTimeForOutFielder = 10;

        /// <summary>
        /// 送球体勢に映るまでに掛る最大、最小時間
        /// </summary>
        public const int MinThrowPrepareTime = 8;
        /// <summary>
        /// Pairs with MinThrowPrepareTime above to bound a preparation time between 8 and 60.
        /// </summary>
        public const int MaxThrowPrepareTime = 60;

        /// <summary>
        /// 送球に移るまでの時間
        /// </summary>
        public const int TurnForThrowTime = 7;

        /// <summary>
        /// 外野手で送球体勢に映るまでに掛る最大、最小時間
        /// </summary>
        public const int MinThrowPrepareTimeForOutFielder = 30;
        /// <summary>
        /// Both bounds of the outfielder range sit above the matching general bounds: 30 against 8
        /// and 90 against 60.
        /// </summary>
        public const int MaxThrowPrepareTimeForOutFielder = 90;

        /// <summary>
        /// 打球エラー許容度の最小値
        /// </summary>
        public const double MinBattedBallErrorSpeed = 0.2;

        /// <summary>
        /// 捕球の範囲（この値を変更すると守備範囲も比例して変更する。引数間違い）
        /// </summary>
        public const double MinCatchArea = 1.0;
        /// <summary>
        /// Equal to MinCatchArea, so any range taken between the two collapses to the single value
        /// 1.0.
        /// </summary>
        public const double MaxCatchArea = 1.0;

        /// <summary>
        /// 硬直秒数
        /// </summary>
        public const int ErrorStiffSecond = 20;

        /// <summary>
        /// 送球動作後ゲッツー、タッチ守備に移る過程での各塁走者の悩み開始遅延時間を定義
        /// </summary>
        public const double MaxWrongJudgeTimeForThrow = 40.0;

        /// <summary>
        /// タッチ守備すべてで受け側がボールを「受け始める（グローブに入る）」
        /// までに失敗が起こる猶予時間（代表として1塁タッチ）
        /// </summary>
        public const int ReadyingTouchSecond = 5;

        /// <summary>
        /// 守備の各箇所が守備をより適した状態で行うための補正値
        /// </summary>
        public const double DownDefenseByMostFit = 2.0;

        /// <summary>
        /// 守備の各箇所が守備を適さない状態で行うための追加値
        /// </summary>
        public const double DownDefenseByUnFit = 6.0;

        /// <summary>
        /// プロフェッショナル補正
        /// </summary>
        public const double BeProDefenseOffset = 6;

        /// <summary>
        /// 1ターン経過するのに必要な秒数
        /// </summary>
        public const int PassSecondByTurn = 1;

        /// <summary>
        /// 一塁までの距離
        /// </summary>
        public const double BaseDistance = 27.4d;

        /// <summary>
        /// 進路への距離
        /// </summary>
        public const double BaseCord = 18.4;

        /// <summary>
        /// フェンスの高さ
        /// </summary>
        public const double FenceHeight = 5.0;

        /// <summary>
        /// Home plate is the origin, positive Y runs from home through second base toward center
        /// field, and positive X is the first-base side. The bases are the corners of a square
        /// turned 45 degrees, each BaseCord along both axes, so first base lands at (18.4, 18.4)
        /// and second base at (0, 36.8).
        /// </summary>
        public static readonly MPoint PointHomeBase = new MPoint(0, 0);
        public static readonly MPoint PointFirstBase = new MPoint(BaseCord, BaseCord);
        public static readonly MPoint PointSecondBase = new MPoint(0, BaseCord * 2);
        public static readonly MPoint PointThirdBase = new MPoint(-BaseCord, BaseCord);
        /// <summary>
        /// The mound sits at (0, 18.4), the center of the square and halfway from home to second
        /// base. Defense1PointDefault below is initialized from it, which works only because static
        /// initializers run in textual order and this field is declared first; placed below, it
        /// would still hold its default value when read.
        /// </summary>
        public static readonly MPoint PointPitcherMound = new MPoint(0, BaseCord);

        /// <summary>
        /// 予選のバック施設までの距離
        /// </summary>
        public const int BaseToFenceDistanceInPreliminary = 100;
        /// <summary>
        /// A writable static rather than a const, starting at the preliminary value 100. Every
        /// property that reads it is recomputed on each read, so assigning a new value here moves
        /// FenceOverDistance, the center, left and right outfield spots, the fence points and the
        /// screen bounds together.
        /// </summary>
        public static double BaseToFenceDistance = BaseToFenceDistanceInPreliminary;
        /// <summary>
        /// Alternative fence distance. If it is assigned to BaseToFenceDistance, the center
        /// fielder's default Y moves from 68.4 to 36.8 + (115 - 36.8) / 2 = 75.9.
        /// </summary>
        public const int BaseToFenceDistanceInKoshien = 115;

        public const double FlyDistanceForBattedSpeedOffset = 145;
        public const double ShortOffsetForPichup = 1.5;

        #region 守備位置定数

        /// <summary>
        /// 守備位置の基準点（投手）
        /// </summary>
        public static readonly MPoint Defense1PointDefault = PointPitcherMound;

        /// <summary>
        /// 守備位置の基準点（捕手）
        /// </summary>
        public static readonly MPoint Defense2PointDefault = new MPoint(0, -0.5f);

        /// <summary>
        /// 守備位置の基準点（1塁手）
        /// </summary>
        public static MPoint Defense3PointDefault
        {
            get
            {
                // Works out to (17.4, 23.4): one unit toward the center line and five units deeper
                // than first base. Each read builds a new point.
                return new MPoint(PointFirstBase.X - 1, PointFirstBase.Y + 5);
            }
        }

        /// <summary>
        /// 守備位置の基準点（1塁手、前進守備時）
        /// </summary>
        public static MPoint Defense3PointDrawIn
        {
            get
            {
                // Works out to (14.4, 20.4): three units nearer the center line and three units
                // nearer home than the default spot.
                return new MPoint(PointFirstBase.X - 4, PointFirstBase.Y + 2);
            }
        }

        /// <summary>
        /// 守備位置の基準点（1塁手、けん制時）
        /// </summary>
        public static MPoint Defense3PointPickoff
        {
            get
            {
                // Works out to (17.4, 19.9): the same X as the default spot but only 1.5 beyond
                // first base in Y, which keeps the fielder close to the bag.
                return new MPoint(PointFirstBase.X - 1, PointFirstBase.Y + 1.5);
            }
        }

        /// <summary>
        /// 守備位置の基準点（バントシフト：1塁手）
        /// </summary>
        public static MPoint Defense3PointBuntShift
        {
            get
            {
                // Mirrors the third baseman's bunt-shift spot across the Y axis by negating X,
                // giving about (10.27, 12.27). Because it reads Defense5PointBuntShift, any change
                // to that formula moves both fielders.
                return new MPoint(Defense5PointBuntShift.X * -1, Defense5PointBuntShift.Y);
            }
        }

        /// <summary>
        /// 守備位置の基準点（2塁手）
        /// </summary>
        public static MPoint Defense4PointDefault
        {
            get
            {
                // Works out to (9, 36.8): level with second base and nine units toward first base.
                // The "- 0" leaves Y unchanged.
                return new MPoint(PointSecondBase.X + 9, PointSecondBase.Y - 0);
            }
        }

        /// <summary>
        /// 守備位置の基準点（2塁手、前進守備時）
        /// </summary>
        public static MPoint Defense4PointDrawIn
        {
            get
            {
                // Works out to (7.4, 30.8): 1.6 nearer the center line and six units nearer home
                // than the default spot.
                return new MPoint(PointSecondBase.X + 7.4d, PointSecondBase.Y - 6);
            }
        }

        /// <summary>
        /// 守備位置の基準点（バントシフト：2塁手）
        /// </summary>
        public static MPoint Defense4PointBuntShift
        {
            get
            {
                // Mirror of the shortstop's bunt-shift spot, so (-9.2, 27.6) becomes (9.2, 27.6).
                return new MPoint(Defense6PointBuntShift.X * -1, Defense6PointBuntShift.Y);
            }
        }

        /// <summary>
        /// 守備位置の基準点（3塁手）
        /// </summary>
        public static MPoint Defense5PointDefault
        {
            get
            {
                // Works out to (-17.4, 23.4), the mirror image of the first baseman's default spot
                // across the Y axis.
                return new MPoint(PointThirdBase.X + 1, PointThirdBase.Y + 5);
            }
        }

        /// <summary>
        /// 守備位置の基準点（3塁手、前進守備時）
        /// </summary>
        public static MPoint Defense5PointDrawIn
        {
            get
            {
                // Works out to (-14.4, 20.4), the mirror of Defense3PointDrawIn.
                return new MPoint(PointThirdBase.X + 4, PointThirdBase.Y + 2);
            }
        }

        /// <summary>
        /// 守備位置の基準点（バントシフト：3塁手）
        /// </summary>
        public static MPoint Defense5PointBuntShift
        {
            get
            {
                // BaseCord / 3 is about 6.13, so X is -18.4 + 6.13 + 2 ≈ -10.27 and Y is 18.4 -
                // 6.13 ≈ 12.27, a spot in from third base toward home. The extra 2 is added to X
                // only, so the spot lies off the straight line from third base to home, where Y
                // would equal -X.
                return new MPoint(PointThirdBase.X + BaseCord / 3 + 2, PointThirdBase.Y - BaseCord / 3);
            }
        }

        /// <summary>
        /// 守備位置の基準点（遊撃手）
        /// </summary>
        public static MPoint Defense6PointDefault
        {
            get
            {
                // Works out to (-9, 36.8), the mirror of Defense4PointDefault across the Y axis.
                return new MPoint(PointSecondBase.X - 9, PointSecondBase.Y - 0);
            }
        }

        /// <summary>
        /// 守備位置の基準点（遊撃手、前進守備時）
        /// </summary>
        public static MPoint Defense6PointDrawIn
        {
            get
            {
                // Works out to (-7.4, 30.8), the mirror of Defense4PointDrawIn.
                return new MPoint(PointSecondBase.X - 7.4d, PointSecondBase.Y - 6);
            }
        }

        /// <summary>
        /// 守備位置の基準点（バントシフト：遊撃手）
        /// </summary>
        public static MPoint Defense6PointBuntShift
        {
            get
            {
                // Half of BaseCord is 9.2, giving (-9.2, 27.6): 9.2 toward third base and 9.2
                // nearer home than second base.
                return new MPoint(PointSecondBase.X - BaseCord / 2, PointSecondBase.Y - BaseCord / 2);
            }
        }

        /// <summary>
        /// 守備位置の基準点（センター手）
        /// </summary>
        public static MPoint Defense8PointDefault
        {
            get
            {
                // Halfway between second base and the fence along the Y axis. With the fence at
                // 100, Y = 36.8 + (100 - 36.8) / 2 = 68.4. The left and right outfield defaults
                // rotate this point, so all three follow BaseToFenceDistance.
                return new MPoint(0, PointSecondBase.Y + (BaseToFenceDistance - PointSecondBase.Y) / 2);
            }
        }

        /// <summary>
        /// 守備位置の基準点（センター手、前進守備時）
        /// </summary>
        public static MPoint Defense8PointDrawIn
        {
            get
            {
                // Two fifths of the way from second base to the fence instead of half. With the
                // fence at 100, Y = 36.8 + 63.2 * 2 / 5 = 62.08, which is 6.32 shallower than the
                // default.
                return new MPoint(0, PointSecondBase.Y + (BaseToFenceDistance - PointSecondBase.Y) * 2 / 5);
            }
        }

        /// <summary>
        /// 守備位置の基準点（左手）
        /// </summary>
        public static MPoint Defense7PointDefault
        {
            get
            {
                // Rotates the center fielder's spot 30 degrees toward third base about home plate,
                // keeping its distance from home. With Y = 68.4, sin(-30°) gives X = -34.2 and
                // cos(-30°) gives Y ≈ 59.24. Only the Y of the center spot is used, which gives
                // the right distance because that spot's X is always 0.
                return
                    new MPoint(Defense8PointDefault.Y * Math.Sin((-30) * Math.PI / 180),
                               Defense8PointDefault.Y * Math.Cos((-30) * Math.PI / 180));
            }
        }

        /// <summary>
        /// 守備位置の基準点（左手、前進守備時）
        /// </summary>
        public static MPoint Defense7PointDrawIn
        {
            get
            {
                // Applies the same 30-degree rotation to the drawn-in center spot, so 62.08
                // becomes about (-31.04, 53.76) with the fence at 100.
                return
                   new MPoint(Defense8PointDrawIn.Y * Math.Sin((-30) * Math.PI / 180),
                              Defense8PointDrawIn.Y * Math.Cos((-30) * Math.PI / 180));
            }
        }

        /// <summary>
        /// 守備位置の基準点（右手）
        /// </summary>
        public static MPoint Defense9PointDefault
        {
            get
            {
                // The positive angle puts the spot on the first-base side, about (34.2, 59.24)
                // with the fence at 100, the mirror of the left fielder's default.
                return new MPoint(Defense8PointDefault.Y * Math.Sin(30 * Math.PI / 180),
                                  Defense8PointDefault.Y * Math.Cos(30 * Math.PI / 180));
            }
        }

        /// <summary>
        /// 守備位置の基準点（右手、前進守備時）
        /// </summary>
        public static MPoint Defense9PointDrawIn
        {
            get
            {
                // About (31.04, 53.76) with the fence at 100, the mirror of Defense7PointDrawIn.
                return new MPoint(Defense8PointDrawIn.Y * Math.Sin(30 * Math.PI / 180),
                                  Defense8PointDrawIn.Y * Math.Cos(30 * Math.PI / 180));
            }
        }

        #endregion

        #region 視線（スクリーン）関係定数

        /// <summary>
        /// 360度視線の中心のポイント
        /// 中心を0にしている
        /// </summary>
        public static MPoint CenterFencePoint
        {
            // The fence straight out from home along the Y axis, (0, 100) at the starting fence
            // distance. The left and right fence points rotate its Y.
            get { return new MPoint(0, BaseToFenceDistance); }
        }


        /// <summary>
        /// フェンスの右方向の最大移動地点
        /// </summary>
        public static MPoint RightFencePoint
        {
            get
            {
                // Rotates the center fence point 45 degrees toward first base, the same angle as
                // the line from home to first base, giving about (70.71, 70.71) with the fence at
                // 100. All three fence points therefore lie the same distance from home.
                return new MPoint(
                                  CenterFencePoint.Y * Math.Sin(45 * Math.PI / 180),
                                  CenterFencePoint.Y * Math.Cos(45 * Math.PI / 180));
            }
        }

        /// <summary>
        /// フェンスの左方向の最大移動地点
        /// </summary>
        public static MPoint LeftFencePoint
        {
            get
            {
                // Mirror of RightFencePoint: about (-70.71, 70.71), along the third-base line.
                return new MPoint(
                                  CenterFencePoint.Y * Math.Sin((-45) * Math.PI / 180),
                                  CenterFencePoint.Y * Math.Cos((-45) * Math.PI / 180));
            }
        }

        /// <summary>
        /// スクリーンに出す際の一番下の点
        /// </summary>
        public static MPoint MinScreenPoint
        {
            // Lower-left corner of the drawn area: five units left of the left fence point and
            // BaseCord below home, about (-75.71, -18.4) with the fence at 100.
            get { return new MPoint(Constants.LeftFencePoint.X - 5, -Constants.BaseCord); }
        }

        /// <summary>
        /// Upper-right corner: five units right of the right fence point and 5 + BaseCord above the
        /// center fence, about (75.71, 123.4) with the fence at 100. Together with MinScreenPoint
        /// it sets the area measured by ScreenWidth and ScreenHeight.
        /// </summary>
        public static MPoint MaxScreenPoint
        {
            get { return new MPoint(RightFencePoint.X + 5, CenterFencePoint.Y + 5 + Constants.BaseCord); }
        }


        /// <summary>
        /// スクリーンに出す際使用する横幅
        /// </summary>
        public static double ScreenWidth
        {
            // About 75.71 - (-75.71) = 151.42 with the fence at 100. It grows with the fence
            // distance because both corners are derived from the fence points.
            get { return Constants.MaxScreenPoint.X - Constants.MinScreenPoint.X; }
        }

        /// <summary>
        /// スクリーンに出す際使用する縦幅
        /// </summary>
        public static double ScreenHeight
        {
            // About 123.4 - (-18.4) = 141.8 with the fence at 100. The fence distance enters
            // through MaxScreenPoint only, since the lower edge is fixed at -BaseCord.
            get { return Constants.MaxScreenPoint.Y - Constants.MinScreenPoint.Y; }
        }

        /// <summary>
        /// 捕球に関わる選手にとって遠すぎる場所のイメージ
        /// </summary>
        public static MPoint OutOfScreenPoint
        {
            // Lies a further BaseCord beyond the lower-left screen corner on both axes, about
            // (-94.11, -36.8) with the fence at 100. Since BaseCord is positive, it always falls
            // outside the bounds set by MinScreenPoint and MaxScreenPoint.
            get { return new MPoint(Constants.MinScreenPoint.X - Constants.BaseCord, Constants.MinScreenPoint.Y - Constants.BaseCord); }
        }

        #endregion

        #region 能力値定数

        /// <summary>
        /// 能力値類に関わる定数（5段階以上での値）
        /// </summary>
        public const int AbilityValueClass_S = 16;
        /// <summary>
        /// The grade thresholds fall by two from S at 16 down to F at 4, then G drops to 0.
        /// Checking from S downward, a value of 13 first meets B at 12, and anything from 0 to 3
        /// meets only G.
        /// </summary>
        public const int AbilityValueClass_A = 14;
        public const int AbilityValueClass_B = 12;
        public const int AbilityValueClass_C = 10;
        public const int AbilityValueClass_D = 8;
        public const int AbilityValueClass_E = 6;
        public const int AbilityValueClass_F = 4;
        public const int AbilityValueClass_G = 0;

        /// <summary>
        /// チーム別総合能力値の最大能力
        /// </summary>
        public const int MaxTeamAbilityValue = 14;

        /// <summary>
        /// This constant and MaxAbilityValueForNormal below both hold 20, as MaxAbilityValue does,
        /// yet each is its own constant, so changing one leaves the others at 20.
        /// </summary>
        public const double MeetAndPowerValueForOffset = 20;
        public const double MaxAbilityValueForNormal = 20;
        #endregion

        #region 試合で必要な情報
        /// <summary>
        /// 投手交代が必要になるスタミナの値
        /// </summary>
        public const int ChangePitcherStamina = 40;
        /// <summary>
        /// 投手交代が必要になるスタミナの値
        /// </summary>
        public const int ChangePitcherStaminaForLead = 30;

        /// <summary>
        /// 手を抜かれた際に加算される基点値
        /// </summary>
        public const int FlaccidRunScore = 5;

        /// <summary>
        /// 最終回に手を抜く際に降参するので下がる基点値
        /// </summary>
        public const int GiveUpRunScore = -6;

        /// <summary>
        /// バッターが代えられた跡の能力低下補正
        /// </summary>
        public const double BatterChangeAbilityValue = 2.0;
        /// <summary>
        /// ランナーが代えられた跡の能力低下補正
        /// </summary>
        public const double RunnerChangeAbilityValue = 6.0;
        /// <summary>
        /// ピッチャーが代えられた跡の能力低下補正
        /// </summary>
        public const double PitcherChangeAbilityValue = 3.0;
        /// <summary>
        /// キャッチャーが代えられた跡の能力低下補正
        /// </summary>
        public const double CatcherChangeAbilityValue = 4.0;
        /// <summary>
        /// 守備陣，外野陣が代えられた跡の能力低下補正
        /// </summary>
        public const double DefenseChangeAbilityValue = 4.0;

        /// <summary>
        /// 代打の切り札に交代する基点値
        /// </summary>
        public const double RunValueForChangerPinchHitter = 24.0d;

        /// <summary>
        /// セーフティバント時に使用される加算値（ミートのボールマージンに加算する値）
        /// </summary>
        public const int DeltaForSafetyBunt = 4;

        /// <summary>
        /// バントシフト時に使用される加算値（ミートのボールマージンに加算する値）
        /// </summary>
        public const int DeltaForBuntShift = 6;

        /// <summary>
        /// セーフティバント＆バントシフト時に使用される加算値（ミートのボールマージンに加算する値）
        /// </summary>
        public const int DeltaForSafetyBuntShift = 6;

        /// <summary>
        /// ストロングボールで打つ削除ボール量
        /// </summary>
        public const int DeltaValueForTargetStrongBall = 4;

        /// <summary>
        /// セーフティバントの実行になる賢さの値
        /// </summary>
        public const int WisdomForSafetyBunt = 6;

        /// <summary>
        /// 右打ちを実行するインテリジェンスの閾値
        /// </summary>
        public const int WisdomForRightBatting = 8;

        /// <summary>
        /// バントをするするインテリジェンスの値
        /// </summary>
        public const int WisdomForBunt = 8;

        /// <summary>
        /// スクイズを実行するインテリジェンスの値
        /// </summary>
        public const int WisdomForSqueeze = 10;

        /// <summary>
        /// ストロングボールで打つインテリジェンス値
        /// </summary>
        public const int WisdomForTargetStrongBall = 10;

        /// <summary>
        /// 速球・変化球を打つインテリジェンス値
        /// </summary>
        public const int WisdomForTargetSweetAndFastOrBreakingBall = 12;

        /// <summary>
        /// 効率よく打つインテリジェンス値
        /// </summary>
        public const int WisdomForEfficientSwing = 12;

        /// <summary>
        /// 犠牲フライで打つインテリジェンス値
        /// </summary>
        public const int WisdomForSacrificeFly = 12;

        /// <summary>
        /// ゲッツー崩しをするするインテリジェンスの値
        /// </summary>
        public const int WisdomForGambleStart = 12;

        /// <summary>
        /// シミュレーション打撃を入れるインテリジェンス値（インテリジェンスが値以下なら行う）
        /// </summary>
        public const int WisdomForSimulation = 14;

        /// <summary>
        /// フォア狙いで待つインテリジェンス値
        /// </summary>
        public const int WisdomForTargetFourBall = 20;

        /// <summary>
        /// セーフティバント発生するランナーの基点値
        /// </summary>
        public const int RunForSafetyBunt = 12;

        /// <summary>
        /// バントランナーで足能力
        /// </summary>
        public const int RunAbilityForBuntRunner = 6;

        /// <summary>
        /// スクイズランナーで足能力
        /// </summary>
        public const int RunAbilityForSqueezeRunner = 8;

        /// <summary>
        /// フォア狙いで選球眼、パワーの差分（サウスポイントの加算対象選手）
        /// </summary>
        public const int TargetFourBallMeetAndPowerDelta = 8;

        /// <summary>
        /// バッター能力で補正するバントの補正値
        /// </summary>
        public const int BatterAbilityDeltaForBunt = 4;

        /// <summary>
        /// 能力値に応じて転がすバントの能力差分
        /// </summary>
        public const int DeltaForRollBallByAbility = 4;

        /// <summary>
        /// 追加バント就職を実施するパワー値
        /// </summary>
        public const int MinPowerForFullSwingByAbility = 10;

        /// <summary>
        /// 追加バント実施で最大のパワー値
        /// </summary>
        public const int PowerForFullSwingByAbility = 20;

        /// <summary>
        /// 効率よく打つインテリジェンス値
        /// </summary>
        public const int MinValueForEfficientSwing = 10;

        /// <summary>
        /// 犠牲フライを行うパワー値
        /// </summary>
        public const int PowerForSacrificeFly = 12;

        /// <summary>
        /// ゲッツー崩しを行うミート値
        /// </summary>
        public const int MeetForGambleStart = 10;

        /// <summary>
        /// エンドランを仕掛けるミート値
        /// </summary>
        public const int MeetForHitAndRun = 10;

        /// <summary>
        /// エンドランを仕掛けるのに必要なパワーのデルタ閾値
        /// </summary>
        public const int PowerDeltaForUnenableHitAndRun = 4;

        /// <summary>
        /// カットの確率をオフセットする
        /// </summary>
        public const double MeetOffsetForCut = 10;

        /// <summary>
        /// フォア狙いの打者が歩かせるボール量
        /// </summary>
        public const int FourBallBattingOffsetBallCount = 1;
        #endregion

        #region 投手判定に必要な情報

        /// <summary>
        /// ストライク判定に必要なインテリジェンスの値（影響率2倍）
        /// </summary>
        public const int WisdomForThrowTarget = 14;

        /// <summary>
        /// 速球中心でいくインテリジェンスの値
        /// </summary>
        public const int WisdomForStrongBall = 6;

        /// <summary>
        /// 初球ストライク判定に必要なインテリジェンスの値
        /// </summary>
        public const int WisdomForStrikeFirst = 8;

        /// <summary>
        /// ストライク優先へのシフトショットに必要なインテリジェンスの値
        /// </summary>
        public const double WisdomForDefenseShift = 8;

        /// <summary>
        /// 敬遠回避に必要なインテリジェンスの値
        /// </summary>
        public const int WisdomForAvoidFourBall = 10;

        /// <summary>
        /// ボール球を使用するインテリジェンスの値
        /// </summary>
        public const int WisdomForUtilizePitchOut = 10;

        /// <summary>
        /// 追い込み後の球種を打者の弱点にするインチ
        /// </summary>
        public const int WisdomForStrongBallByChangeBallKind = 12;

        /// <summary>
        /// シフトバントでボールになる球を取りに行くインテリジェンスの値
        /// </summary>
        public const double WisdomForBuntShift = 12;

        /// <summary>
        /// ボール球を打たせに行くインテリジェンスの値
        /// </summary>
        public const int WisdomForUtilizeBall = 14;

        /// <summary>
        /// 省力することでスタミナの消費を減らすインテリジェンスの値
        /// </summary>
        public const int WisdomForSavingPower = 14;

        /// <summary>
        /// ボール球誘発に必要なコントロールの値
        /// </summary>
        public const double ControlForUtilizeBall = 17;

        /// <summary>
        /// 省力させることでスタミナの消費を減らす能力差分値（球質、球速までのみの合計値で判断する）
        /// </summary>
        public const double DeltaAbilityForSavingPower = 4;
        #endregion
        #region 外部から多発する定数
        /// <summary>
        /// 大事なターニングポイントになるイニング
        /// </summary>
        public const int TurningPointInning = 7;

        /// <summary>
        /// ファインプレーの発生要因
        /// </summary>
        public const double FinePlayAblityValue = 17;
        #endregion

        #region バント
        /// <summary>
        /// 追加バントのランダム要因（パーセンテージ単位）
        /// </summary>
        public static int FastBallPercent = 50;
        /// <summary>
        /// Like FastBallPercent above, a writable static rather than a const, starting at 50. Any
        /// assignment is seen by every later reader.
        /// </summary>
        public static int FlyPercent = 50;
        #endregion

        #region ファインプレー要因
        /// <summary>
        /// 予測落下地点から距離を離すために使用する遅延時間
        /// </summary>
        public const int FinePlayMoveDropPointDeltaTime = 15;
        #endregion

        #region このクラスの中で使用する定数
        public const int TeamNameMaxLength = 10;
        public const int PlayerNameMaxLength = 7;
        /// <summary>
        /// Unlike the two name lengths above, MinLinerPercent and FoulSeeTime are writable static
        /// fields, so their starting values of 10 and 40 can be changed while the program runs.
        /// </summary>
        public static int MinLinerPercent = 10;
        public static int FoulSeeTime = 40;
        #endregion


        /// <summary>
        /// A writable static flag that starts false. Because it is not a const, it can be switched
        /// on at run time, and code that reads it afterwards sees the new value.
        /// </summary>
        public static bool IsDebugValidationMode = false;

    }
}
