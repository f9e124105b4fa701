/*
 * Builds the cheer lines teammates say during a game. GetCheeringMessageList loads the
 * tab-separated message table from resources into a static map shared by every instance. It then
 * drops calls that repeat the previous situation and picks the speakers. Next it adds at most one
 * tactical hint, then fills up to a per-case limit with random personality-matched lines formatted
 * as "name『text』". Chosen entries are the shared map objects with the speaker written onto them,
 * so each call first clears those speakers. Instance state keeps the previous inning, batting
 * order and cases, plus messages and pitchers already used.
 */
using Common;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using Model.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Model.Game.Data
{
    /// <summary>
    /// 応援管理クラス
    /// </summary>
    public class CheeringManager
    {
        #region メッセージマップ
        /// <summary>
        /// 応援メッセージリスト
        /// </summary>
        private static readonly Dictionary<CheeringKind, List<CheeringMessage>> _MessageMaps = new Dictionary<CheeringKind, List<CheeringMessage>>();

        /// <summary>
        /// 応援メッセージ
        /// </summary>
        public class CheeringMessage
        {
            /// <summary>
            /// ID
            /// </summary>
            public int Id { get; set; }

            /// <summary>
            /// 応援ケース
            /// </summary>
            public CheeringKind CheeringKind { get; set; }

            /// <summary>
            /// 特徴
            /// </summary>
            public PersonalityKind PersonalityKind { get; set; }

            /// <summary>
            /// 将来の夢
            /// </summary>
            public DreamKind DreamKind { get; set; }

            /// <summary>
            /// メッセージ
            /// 　名前を変える場合は"XXX"で置き換え。
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// 上級生用メッセージ
            /// </summary>
            public string MessageForSeniors { get; set; }

            /// <summary>
            /// メンバー
            /// 　メッセージを言う選手
            /// </summary>
            public GameMember CheeringMember { get; set; }

            /// <summary>
            /// 新インスタンスを生成
            /// </summary>
            /// <returns></returns>
            public CheeringMessage Clone()
            {
                // Copies every field, including the speaker reference. InitializeMessages clones
                // one parsed row per message line and then overwrites Message and Id on the copy.
                return new CheeringMessage()
                {
                    Id = this.Id,
                    CheeringKind = this.CheeringKind,
                    PersonalityKind = this.PersonalityKind,
                    DreamKind = this.DreamKind,
                    Message = this.Message,
                    MessageForSeniors = this.MessageForSeniors,
                    CheeringMember = this.CheeringMember,
                };
            }
        }
        #endregion

        #region フィールド
        /// <summary>
        /// テキストの区切り文字
        /// </summary>
        private const char TextSeparator = '\t';

        /// <summary>
        /// 投球時に球種を打ちに行っている選手
        /// </summary>
        private readonly List<GameMember> _TargetBallCheeredPitchers = new List<GameMember>();

        /// <summary>
        /// 今の試合で応援メッセージを言った選手
        /// </summary>
        private readonly List<CheeringMessage> _CurrentGameMessages = new List<CheeringMessage>();
        #endregion

        #region プロパティ
        /// <summary>
        /// 前回の回（表か裏か）
        /// </summary>
        private bool _IsPreviousInningTop = true;

        /// <summary>
        /// 前回の回
        /// </summary>
        private int _PreviousInning;

        /// <summary>
        /// 前回の打順
        /// </summary>
        private int _PreviousNextBatterOrder;

        /// <summary>
        /// 投球前の一球前の
        /// 　自分がメッセージをリストしたときの応援ケース
        /// </summary>
        private CheeringKind _PreviousKindBeforePitching;

        /// <summary>
        /// 投球後の一球前の応援ケース
        /// </summary>
        private CheeringKind _PreviousKindAfterPitching;
        #endregion

        #region メソッド
        /// <summary>
        /// 応援メッセージリストを取得
        /// </summary>
        /// <param name="cheeringKind">応援ケース</param>
        /// <param name="afterPitching">投球後かどうか</param>
        /// <param name="gameData">試合データ</param>
        /// <returns></returns>
        public List<CheeringMessageData> GetCheeringMessageList(CheeringKind cheeringKind, bool afterPitching, GameData gameData)
        {
            // This returns before the try, so when messages are off the previous-situation fields
            // set in the finally block are not updated.
            if (!GameManager.ShowCheeringMessage)
            {
                return new List<CheeringMessageData>();
            }

            try
            {
                // Loads the table on the first call. Later calls only clear the speakers that
                // earlier picks left on the shared entries.
                InitializeMessages();

                // True means the cheering side is the offense, because either no user team is
                // playing or the user team is batting. The call then cheers for the batter;
                // otherwise it cheers for the pitcher or a fielder.
                bool offenseOrDefense = !gameData.ExistUserTeam || gameData.UserTeamOffenseOrDefense;

                // A cancelled call still runs the finally block, so its situation is recorded and
                // the next call compares against it.
                if (CancelCheering(cheeringKind, afterPitching, gameData))
                {
                    return new List<CheeringMessageData>();
                }

                // The members come back ordered, and that order decides who gets the first chance
                // to speak.
                List<GameMember> cheeringMembers = GetCheeringMembers(afterPitching, cheeringKind, gameData, offenseOrDefense);

                // メッセージリスト
                var reservationMessages = new List<CheeringMessage>();

                // When a tactical hint exists it is reserved first, so it counts toward the limit
                // and is listed first.
                var tacticalMessage = GetTacticalMessage(afterPitching, gameData, offenseOrDefense, cheeringMembers);
                if (tacticalMessage != null)
                {
                    reservationMessages.Add(tacticalMessage);
                }

                int maxMessageCount = GetMaxMessageCount(cheeringKind, offenseOrDefense);
                // Makes up to four passes over the members, stopping once the limit is reached.
                // Each pass gives every member without a line another random chance. Example: with
                // a limit of 2 and one tactical hint, only one more line can be added.
                for (int i = 0; i < 4; i++)
                {
                    if (reservationMessages.Count >= maxMessageCount)
                    {
                        break;
                    }

                    SetCheeringMessageByPersonality(cheeringKind, cheeringMembers, reservationMessages, maxMessageCount);
                }

                // Nothing is recorded when no member spoke.
                if (reservationMessages.Count == 0)
                {
                    return new List<CheeringMessageData>();
                }

                // Recording the chosen entries keeps their Ids from being picked again as
                // personality lines in later calls on this instance.
                _CurrentGameMessages.AddRange(reservationMessages);
                return CreateMessageTextList(cheeringKind, gameData, offenseOrDefense, reservationMessages);
            }
            finally
            {
                // This runs on every return after the try starts, including cancellations and
                // empty results. CancelCheering therefore always sees the last call's inning, half
                // and NextBattingOrder.
                _PreviousInning = gameData.CurrentInning;
                _IsPreviousInningTop = gameData.IsCurrentInningTop;
                _PreviousNextBatterOrder = gameData.NextBattingOrder;
                // A before-pitching call starts a new pitch: its case is kept and the
                // after-pitching case is reset to Invalid. An after-pitching call leaves the
                // before-pitching case untouched.
                if (!afterPitching)
                {
                    _PreviousKindBeforePitching = cheeringKind;
                    _PreviousKindAfterPitching = CheeringKind.Invalid;
                }
                else
                {
                    _PreviousKindAfterPitching = cheeringKind;
                }
            }
        }

        /// <summary>
        /// 応援メッセージを初期化
        /// </summary>
        private void InitializeMessages()
        {
            // The map is static, so once any instance fills it, it is reused. Selected entries
            // carry the speaker written by SetCheeringMessage or GetTacticalMessage, and that
            // speaker is cleared here before a new pick.
            if (_MessageMaps != null && _MessageMaps.Count > 0)
            {
                foreach (var message in _MessageMaps.Values.SelectMany(messages => messages))
                {
                    message.CheeringMember = null;
                }
            }
            else
            {
                // The resource text is one string whose records are separated by commas and whose
                // columns are separated by tabs.
                string text = Resource.ResourceManager.GetString("CheeringResources");
                Assertion.Assert(text != null, "text != null");

                int count = 0;
                int id = 0;

                var lines = text.Split(new[] { "," }, StringSplitOptions.None);

                foreach (string line in lines)
                {
                    // The first record is skipped as a header.
                    if (count == 0)
                    {
                        count++;
                        continue;
                    }

                    var columns = line.Split(new[] { "\t" }, StringSplitOptions.None);
                    // This check comes before any column is read, so the final comma-separated
                    // record is never parsed.
                    if (count == lines.Count() - 1)
                    {
                        break;
                    }

                    // The columns used below are 2 for the case name, 4 for the personality label,
                    // 7 for the message and 8 for the message for seniors. Columns 3, 5 and 6 are
                    // skipped.
                    int position = 2;

                    // ケース
                    CheeringMessage message = new CheeringMessage();
                    // The case name is matched to CheeringKind ignoring case, and an unknown name
                    // makes Enum.Parse throw.
                    message.CheeringKind = (CheeringKind)System.Enum.Parse(typeof(CheeringKind), columns[position], true);
                    position++;

                    // 性格
                    position++;
                    string type = columns[position];
                    // Maps the Japanese personality label to PersonalityKind. "-" gives Invalid,
                    // and any other unlisted label throws.
                    switch (type)
                    {
                        case "天衣無縫":
                            message.PersonalityKind = PersonalityKind.Freedom;
                            break;
                        case "ふつう":
                            message.PersonalityKind = PersonalityKind.Normal;
                            break;
                        case "熱血":
                            message.PersonalityKind = PersonalityKind.Dashing;
                            break;
                        case "真面目":
                            message.PersonalityKind = PersonalityKind.Serious;
                            break;
                        case "のんき":
                            message.PersonalityKind = PersonalityKind.Jaunty;
                            break;
                        case "やんちゃ":
                            message.PersonalityKind = PersonalityKind.Blonde;
                            break;
                        case "陽気":
                            message.PersonalityKind = PersonalityKind.Merry;
                            break;
                        case "ドジ":
                            message.PersonalityKind = PersonalityKind.Fool;
                            break;
                        case "-":
                            message.PersonalityKind = PersonalityKind.Invalid;
                            break;
                        default:
                            throw new Exception("Invalid Personal String");
                    }

                    position++;

                    // ゲーム中？
                    position++;

                    // シーズン中？
                    position++;

                    // メッセージ
                    string messageText = columns[position];
                    position++;

                    // 上級生用メッセージ
                    string messageTextForSenrs = columns[position];

                    // ’'消去
                    messageText = messageText.Replace("\"", string.Empty);
                    // Double quotes are stripped from both texts, so quoted multi-line cells keep
                    // only their content.
                    messageTextForSenrs = messageTextForSenrs.Replace("\"", string.Empty);

                    // \r\n分割
                    var splitMessages = messageText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                    // Each line of a cell becomes a separate message built from the same row.
                    var splitMessagesForSeniors = messageTextForSenrs.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                    // The senior text must be either a single line or have one line per message
                    // line.
                    Assertion.Assert(splitMessagesForSeniors.Count() == 1 || splitMessagesForSeniors.Count() == splitMessages.Count(), "splitMessagesForSeniors.Count() == 1 || splitMessagesForSeniors.Count() == splitMessages.Count()");

                    for (int i = 0; i < splitMessages.Count(); i++)
                    {
                        // Empty lines, such as one left by a trailing newline, are skipped without
                        // using up an Id.
                        if (string.IsNullOrEmpty(splitMessages[i]))
                        {
                            continue;
                        }

                        // DreamKind is not read from the table, so every clone keeps its default
                        // value.
                        var newMessage = message.Clone();
                        newMessage.Message = splitMessages[i];
                        // A senior line is used only at the same index. Example: a three-line
                        // message with a one-line senior text gives the senior text to the first
                        // message only, and the other two fall back to Message.
                        if (splitMessagesForSeniors.Count() > i && !string.IsNullOrEmpty(splitMessagesForSeniors[i]))
                        {
                            newMessage.MessageForSeniors = splitMessagesForSeniors[i];
                        }

                        // Ids run across all cases in record order, so they are unique in the
                        // whole map and serve as the key for the no-repeat checks.
                        newMessage.Id = id;
                        id++;

                        // Creates the list for a case when its first message arrives.
                        if (!_MessageMaps.ContainsKey(message.CheeringKind))
                        {
                            _MessageMaps[message.CheeringKind] = new List<CheeringMessage>();
                        }

                        _MessageMaps[message.CheeringKind].Add(newMessage);
                    }

                    count++;
                }
            }
        }

        /// <summary>
        /// 同じ応援をキャンセルするかどうか
        /// </summary>
        /// <param name="cheeringKind">応援ケース</param>
        /// <param name="afterPitching">投球後かどうか</param>
        /// <param name="gameData">試合データ</param>
        /// <returns></returns>
        private bool CancelCheering(CheeringKind cheeringKind, bool afterPitching, GameData gameData)
        {
            // 前回と同じシチュエーションなら」スキップ
            if (!afterPitching && gameData.CurrentBattingOrder == _PreviousNextBatterOrder && gameData.CurrentInning == _PreviousInning && gameData.IsCurrentInningTop == _IsPreviousInningTop)
            {
                // 同じケースはキャンセル
                if (cheeringKind == _PreviousKindBeforePitching)
                {
                    // These rules apply only before a pitch, in the same half-inning, when the
                    // current batting order equals the NextBattingOrder stored by the last call. A
                    // repeated scoring-position case is dropped, while other repeated cases pass
                    // this check.
                    switch (_PreviousKindBeforePitching)
                    {
                        case CheeringKind.ScoringPositionBatting:
                        case CheeringKind.ScoringPositionPitching:
                            return true;
                    }
                }

                // 前回投球前のケースに応じてキャンセル
                if (_PreviousKindBeforePitching == CheeringKind.TurningPointBatting && cheeringKind != CheeringKind.TurningPointBatting)
                {
                    // After a before-pitching turning-point case, any different case in the same
                    // situation is dropped.
                    return true;
                }

                if (_PreviousKindBeforePitching == CheeringKind.TurningPointPitching && cheeringKind != CheeringKind.TurningPointPitching)
                {
                    return true;
                }

                // 前回投球後のケースに応じてキャンセル
                if (_PreviousKindAfterPitching == CheeringKind.SuccessAndRunWhenTie ||
                    _PreviousKindAfterPitching == CheeringKind.SuccessAndRunWhenWinningPoint ||
                    _PreviousKindAfterPitching == CheeringKind.HomerunWhenWinningPoint ||
                    _PreviousKindAfterPitching == CheeringKind.LoseRunScoreWhenLastInning)
                {
                    // If the last after-pitching case was one of these four, every further
                    // before-pitching cheer in the same situation is dropped.
                    return true;
                }

                // Any other recorded after-pitching case, except Clear and the enum default,
                // suppresses a turning-point cheer.
                if (_PreviousKindAfterPitching != default(CheeringKind) && _PreviousKindAfterPitching != CheeringKind.Clear)
                {
                    if (cheeringKind == CheeringKind.TurningPointBatting || cheeringKind == CheeringKind.TurningPointPitching)
                    {
                        return true;
                    }
                }
            }

            // After-pitching calls are never cancelled.
            return false;
        }

        /// <summary>
        /// 応援メッセージの最大数を求める
        /// </summary>
        /// <param name="cheeringKind">ケース</param>
        /// <param name="offenseOrDefense">攻撃かどうか</param>
        /// <returns>応援メッセージの最大数</returns>
        private static int GetMaxMessageCount(CheeringKind cheeringKind, bool offenseOrDefense)
        {
            // The default limit is 2. The checks run in order, and the range tests depend on the
            // CheeringKind declaration order. Any kind declared from HomerunWhenTie through
            // ErrorAndGetRunner gets 6, and any kind from Strike through Ball gets 4.
            int result = 2;
            if (cheeringKind == CheeringKind.TurningPointBatting || cheeringKind == CheeringKind.TurningPointPitching)
            {
                result = 3;
            }
            else if (cheeringKind >= CheeringKind.HomerunWhenTie
                     && cheeringKind <= CheeringKind.ErrorAndGetRunner)
            {
                result = 6;
            }
            else if (cheeringKind == CheeringKind.HomeRun)
            {
                result = 4;
            }
            else if (cheeringKind == CheeringKind.ChangeByPitcher || cheeringKind == CheeringKind.ChangeByFielder)
            {
                result = 3;
            }
            else if (cheeringKind >= CheeringKind.Strike && cheeringKind <= CheeringKind.Ball)
            {
                result = 4;
            }

            return result;
        }

        /// <summary>
        /// 応援する選手リストを取得
        /// </summary>
        /// <param name="afterPitching">投球後かどうか</param>
        /// <param name="cheeringKind">応援ケース</param>
        /// <param name="gameData">試合データ</param>
        /// <param name="offenseOrDefense">攻撃かどうか</param>
        /// <returns>応援するメンバーリスト</returns>
        private static List<GameMember> GetCheeringMembers(bool afterPitching, CheeringKind cheeringKind, GameData gameData, bool offenseOrDefense)
        {
            var cheeringMembers = new List<GameMember>();
            // The target is removed from the list so a player never cheers for himself.
            GameMember targetMember = GetTargetMember(cheeringKind, gameData, offenseOrDefense);

            if (offenseOrDefense)
            {
                // On offense, every current game member of the batting team may speak except those
                // on base and the batter.
                cheeringMembers.AddRange(gameData.CurrentAttackTeam.AllCurrentGameMembers);
                foreach (GameMember member in gameData.AllRunnerMembers)
                {
                    cheeringMembers.Remove(member);
                }

                cheeringMembers.Remove(targetMember);
            }
            else
            {
                // On defense before the pitch, only the players on the field may speak. After the
                // pitch, every current game member of the fielding team may.
                if (!afterPitching)
                {
                    cheeringMembers.AddRange(gameData.CurrentDefenseTeam.CurrentPlayingMembers);
                    cheeringMembers.Remove(targetMember);
                }
                else
                {
                    cheeringMembers.AddRange(gameData.CurrentDefenseTeam.AllCurrentGameMembers);
                    cheeringMembers.Remove(targetMember);
                }
            }

            // Sorted by grade, then scout evaluation, both descending.
            // SetCheeringMessageByPersonality walks this order and stops at the limit, so senior,
            // higher-rated players get the first chances.
            cheeringMembers = cheeringMembers
                .OrderByDescending(m => m.Player.Grade)
                .ThenByDescending(m => m.Player.ScoutEvaluation).ToList();
            return cheeringMembers;
        }

        /// <summary>
        /// 作戦メッセージを作成
        /// </summary>
        /// <param name="afterPitching">投球後かどうか</param>
        /// <param name="gameData">試合データ</param>
        /// <param name="offenseOrDefense">攻撃かどうか</param>
        /// <param name="cheeringMembers">応援メンバー</param>
        /// <returns>応援メッセージ</returns>
        private CheeringMessage GetTacticalMessage(bool afterPitching, GameData gameData, bool offenseOrDefense, List<GameMember> cheeringMembers)
        {
            // Tactical hints are given only before a pitch.
            if (afterPitching)
            {
                return null;
            }

            // 分析努力する選手
            GameMember strongMember = cheeringMembers
                .Where(m => m.Player.PersonalityKind == PersonalityKind.Serious && m.Wisdom >= 12)
                .OrderByDescending(m => m.Player.ScoutEvaluation).FirstOrDefault();

            // 分析選手が参加していない場合、スキップ
            if (strongMember == null)
            {
                // The hint is spoken by the Serious member with Wisdom of at least 12 and the
                // highest scout evaluation. Without such a member there is no hint.
                return null;
            }

            CheeringKind cheeringKind;
            if (offenseOrDefense)
            {
                // On offense, the first allowed tactic in this order is chosen: hit and run,
                // squeeze, gamble start, sacrifice fly, steal, safety bunt, bunt, full swing, roll
                // ball, then aiming at the pitcher's stronger pitch.
                RunnerTactics.StealJudgeType strongStealJudgeType = RunnerTactics.GetRealStealJudgeType(gameData);
                // Hit and run needs one of two setups. Either a runner is on first with a steal
                // that works only on a breaking ball. Or runners are on first and third, there are
                // fewer than two outs, and the steal is judged Success or SuccessIfBreakingBall.
                if (!gameData.UnableHitAndRun && ((gameData.RunnerFirst && strongStealJudgeType == RunnerTactics.StealJudgeType.SuccessIfBreakingBall) ||
                                                  (gameData.RunnerFirstAndThird && ((strongStealJudgeType == RunnerTactics.StealJudgeType.Success && gameData.OutCount < 2) ||
                                                                                    (strongStealJudgeType == RunnerTactics.StealJudgeType.SuccessIfBreakingBall && gameData.OutCount < 2)))))
                {
                    // ラン＆ヒット
                    cheeringKind = CheeringKind.HitAndRunBatting;
                }
                else if (!gameData.UnableSqueeze && !gameData.UnableSqueezeBySimulation)
                {
                    cheeringKind = CheeringKind.SqueezeBatting;
                }
                else if (!gameData.UnableGamleStart)
                {
                    cheeringKind = CheeringKind.GambleStartBatting;
                }
                else if (!gameData.UnableSacrificeFly)
                {
                    cheeringKind = CheeringKind.SacrificeFlyBatting;
                }
                else if (strongStealJudgeType >= RunnerTactics.StealJudgeType.SuccessIfFastBall)
                {
                    // Relies on StealJudgeType ordering, so any value declared at or after
                    // SuccessIfFastBall counts.
                    cheeringKind = CheeringKind.StealBatting;
                }
                else if (!gameData.UnableSafetyBunt && !gameData.UnableSafetyBuntBySimulation)
                {
                    cheeringKind = CheeringKind.SafetyBuntBatting;
                }
                else if (!gameData.UnableBunt && !gameData.UnableBuntBySimulation)
                {
                    cheeringKind = CheeringKind.BuntBatting;
                }
                else if (!gameData.UnableFullSwing)
                {
                    cheeringKind = CheeringKind.FullSwingBatting;
                }
                else if (!gameData.UnableRollBall)
                {
                    cheeringKind = CheeringKind.RollBallBatting;
                }
                else if (gameData.CurrentPitcherAbirity.Breakingball - gameData.CurrentPitcherAbirity.Fastball >= 4.0)
                {
                    // Aims at breaking balls when Breakingball exceeds Fastball by 4.0 or more,
                    // e.g. 9.0 against 5.0. Each pitcher, matched by PlayerId, is named in such a
                    // hint at most once per manager instance.
                    if (_TargetBallCheeredPitchers.Any(m => m.Player.PlayerId == gameData.CurrentPitcher.Player.PlayerId))
                    {
                        return null;
                    }

                    _TargetBallCheeredPitchers.Add(gameData.CurrentPitcher);

                    // 変化球打ちに行く
                    cheeringKind = CheeringKind.TargetBreakingBallBatting;
                }
                else if (gameData.CurrentPitcherAbirity.Fastball - gameData.CurrentPitcherAbirity.Breakingball >= 4.0)
                {
                    // The same rule is reversed for fastballs. Example: Fastball 8.0 and
                    // Breakingball 3.5 give a gap of 4.5, so fastballs are targeted.
                    if (_TargetBallCheeredPitchers.Any(m => m.Player.PlayerId == gameData.CurrentPitcher.Player.PlayerId))
                    {
                        return null;
                    }

                    _TargetBallCheeredPitchers.Add(gameData.CurrentPitcher);

                    // 直球打ちに行く
                    cheeringKind = CheeringKind.TargetFastBallBatting;
                }
                else
                {
                    // With no allowed tactic and no clear pitch gap, there is no hint.
                    return null;
                }
            }
            else
            {
                // On defense, the hint is either a squeeze, or a steal when both the real
                // judgement and the UI judgement for argument -1 say SuccessIfFastBall.
                RunnerTactics.StealJudgeType strongStealJudgeType = RunnerTactics.GetRealStealJudgeType(gameData);
                RunnerTactics.StealJudgeType strongStealJudgeTypeInPitch = RunnerTactics.GetStealJudgeTypeForUI(gameData, -1);

                if (!gameData.UnableSqueeze && !gameData.UnableSqueezeBySimulation)
                {
                    cheeringKind = CheeringKind.SqueezePitching;
                }
                else if (strongStealJudgeTypeInPitch == RunnerTactics.StealJudgeType.SuccessIfFastBall && strongStealJudgeType == RunnerTactics.StealJudgeType.SuccessIfFastBall)
                {
                    cheeringKind = CheeringKind.StealPitching;
                }
                else
                {
                    return null;
                }
            }

            // A case without table entries yields no hint.
            if (!_MessageMaps.ContainsKey(cheeringKind) || _MessageMaps[cheeringKind].Count == 0)
            {
                return null;
            }

            // Ordering by fresh Guids shuffles the list, so a random entry is chosen regardless of
            // personality. The speaker is written onto the shared entry itself.
            var commonMessage = _MessageMaps[cheeringKind].OrderBy(m => Guid.NewGuid()).First();
            commonMessage.CheeringMember = strongMember;
            return commonMessage;
        }

        /// <summary>
        /// 性格に応じた応援メッセージをセット
        /// </summary>
        /// <param name="cheeringKind">応援ケース</param>
        /// <param name="cheeringMembers">応援メンバーリスト</param>
        /// <param name="reservationMessages">応援メッセージ予約リスト</param>
        /// <param name="maxMessageCount">最大メッセージ数</param>
        private void SetCheeringMessageByPersonality(CheeringKind cheeringKind, List<GameMember> cheeringMembers, List<CheeringMessage> reservationMessages, int maxMessageCount)
        {
            // 選手ごとの判定
            foreach (GameMember cheeringMember in cheeringMembers)
            {
                if (reservationMessages.Count >= maxMessageCount)
                {
                    break;
                }

                // A member speaks at most once per call, and this includes the speaker of the
                // tactical hint.
                if (reservationMessages.Any(r => r.CheeringMember == cheeringMember))
                {
                    continue;
                }

                // The chance starts at 30 percent, and each factor truncates the result to int.
                // Example: grade 2 gives 21, Dashing raises it to 25 (from 25.2) and captain to 27
                // (from 27.5). Grade 1 Fool gives 12, then 9.
                int percent = 30;

                switch (cheeringMember.Player.Grade)
                {
                    case 3:
                        percent = (int)(percent * 1.0);
                        break;
                    case 2:
                        percent = (int)(percent * 0.7);
                        break;
                    case 1:
                        percent = (int)(percent * 0.4);
                        break;
                    default:
                        // Grades other than 1, 2 and 3 throw.
                        throw new Exception("Invalid Grade");
                }

                switch (cheeringMember.Player.PersonalityKind)
                {
                    case PersonalityKind.Dashing:
                        percent = (int)(percent * 1.2);
                        break;
                    case PersonalityKind.Fool:
                        percent = (int)(percent * 0.8);
                        break;
                    case PersonalityKind.Genius:
                        // Genius, and any personality not listed below, never cheers here.
                        percent = 0;
                        break;
                    case PersonalityKind.Freedom:
                        percent = (int)(percent * 0.8);
                        break;
                    case PersonalityKind.Normal:
                    case PersonalityKind.Serious:
                    case PersonalityKind.Jaunty:
                    case PersonalityKind.Blonde:
                    case PersonalityKind.Merry:
                        break;
                    default:
                        percent = 0;
                        break;
                }

                if (cheeringMember.Player.IsCaptain)
                {
                    percent = (int)(percent * 1.1);
                }

                // Even when the roll succeeds, the member gets nothing if no unused line matches
                // his personality.
                if (RandomCreator.GetPercentValueByNoSeed() < percent)
                {
                    SetCheeringMessage(cheeringKind, cheeringMember, true, reservationMessages);
                }
            }
        }

        /// <summary>
        /// メッセージを選手にセット
        /// </summary>
        /// <param name="cheeringKind">応援ケース</param>
        /// <param name="member">選手</param>
        /// <param name="personarityMuch">true=性格一致、false=夢一致</param>
        /// <param name="reservationMessages">応援メッセージ予約リスト</param>
        /// <returns>セットした応援メッセージ</returns>
        private CheeringMessage SetCheeringMessage(CheeringKind cheeringKind, GameMember member, bool personarityMuch, List<CheeringMessage> reservationMessages)
        {
            // Returns the added entry. It returns null when the case has no entries, the member
            // already has a line, or no candidate remains.
            if (!_MessageMaps.ContainsKey(cheeringKind) || _MessageMaps[cheeringKind].Count == 0)
            {
                return null;
            }

            if (reservationMessages.Any(r => r.CheeringMember == member))
            {
                return null;
            }

            IEnumerable<CheeringMessage> messages;
            // True filters by the member's personality, false by his dream kind.
            if (personarityMuch)
            {
                messages = _MessageMaps[cheeringKind].Where(m => m.PersonalityKind == member.Player.PersonalityKind);
            }
            else
            {
                messages = _MessageMaps[cheeringKind].Where(m => m.DreamKind == member.Player.DreamKind);
            }

            // Candidates exclude Ids already reserved in this call and Ids recorded earlier by
            // this instance. A Guid shuffle then picks one at random.
            var message = messages.Where(m => !reservationMessages.Any(r => r.Id == m.Id) && !_CurrentGameMessages.Any(c => c.Id == m.Id)).OrderBy(m => Guid.NewGuid()).FirstOrDefault();
            if (message == null)
            {
                return null;
            }

            // The speaker is stored on the shared map entry, which is why InitializeMessages
            // clears it on the next call.
            message.CheeringMember = member;

            reservationMessages.Add(message);
            return message;
        }

        /// <summary>
        /// 応援メッセージリストを作成
        /// </summary>
        /// <param name="cheeringKind">応援ケース</param>
        /// <param name="gameData">試合データ</param>
        /// <param name="offenseOrDefense">攻撃かどうか</param>
        /// <param name="reservationMessages">応援メッセージ予約リスト</param>
        /// <returns>応援メッセージリスト</returns>
        private static List<CheeringMessageData> CreateMessageTextList(CheeringKind cheeringKind, GameData gameData, bool offenseOrDefense,
            List<CheeringMessage> reservationMessages)
        {
            // Uses the same rule as GetCheeringMembers, so the name placed in the text belongs to
            // the player being cheered for.
            GameMember targetMember = GetTargetMember(cheeringKind, gameData, offenseOrDefense);

            List<CheeringMessageData> result = new List<CheeringMessageData>();
            foreach (var message in reservationMessages)
            {
                string messageText;
                // A lower-grade speaker uses the senior text when the row has one. Example: with a
                // grade 1 speaker and a grade 3 batter, the senior text is used and "XXX" becomes
                // the batter's name plus 先輩. A speaker of the same or higher grade uses Message
                // and the plain name.
                if (message.CheeringMember.Player.Grade < targetMember.Player.Grade && !string.IsNullOrEmpty(message.MessageForSeniors))
                {
                    messageText = message.MessageForSeniors;
                }
                else
                {
                    messageText = message.Message;
                }

                if (message.CheeringMember.Player.Grade < targetMember.Player.Grade)
                {
                    messageText = messageText.Replace("XXX", targetMember.Name + "先輩");
                }
                else
                {
                    messageText = messageText.Replace("XXX", targetMember.Name);
                }

                // The final line is the speaker's name followed by the text in 『』 brackets.
                messageText = $"{message.CheeringMember.Name}『{messageText}』";

                CheeringMessageData messageData = new CheeringMessageData()
                {
                    MessageText = messageText,
                    Member = message.CheeringMember
                };
                result.Add(messageData);
            }

            return result;
        }

        /// <summary>
        /// 応援メッセージの対象選手を求める
        /// </summary>
        /// <param name="cheeringKind">応援ケース</param>
        /// <param name="gameData">試合データ</param>
        /// <param name="offenseOrDefense">攻撃かどうか</param>
        /// <returns></returns>
        private static GameMember GetTargetMember(CheeringKind cheeringKind, GameData gameData, bool offenseOrDefense)
        {
            GameMember targetMember;
            // Offense targets the batter. Defense targets the fielder at FinePlayPosition for
            // ChangeByFielder, and the pitcher otherwise.
            if (offenseOrDefense)
            {
                targetMember = gameData.CurrentBatter;
            }
            else
            {
                if (cheeringKind == CheeringKind.ChangeByFielder)
                {
                    targetMember = gameData.GetDefenseMember(gameData.FinePlayPosition);
                }
                else
                {
                    targetMember = gameData.CurrentPitcher;
                }
            }
            return targetMember;
        }
        #endregion

    }

    /// <summary>
    /// 応援メッセージデータ
    /// </summary>
    public class CheeringMessageData
    {
        /// <summary>
        /// メッセージ
        /// </summary>
        public string MessageText { get; set; }

        /// <summary>
        /// メンバー
        /// </summary>
        public GameMember Member { get; set; }
    }

}
