/*
 * Holds one team's roster and match state: the club's standing registration in the Default lists,
 * a per-match copy in the Current lists, and strength figures averaged over the registered
 * starters. A match starts with CreateCurrentMembersFromDefault, which builds a new GameMember for
 * each Current entry around the same Player. As a result, ChangeMember and ChangeMemberForPitcher
 * reorder and reposition only the copy. SetDefaultMembersFromGameMember writes a pre-match
 * reshuffle back to the registration. In every member list the first nine entries are the batting
 * order and the rest are substitutes. Saving needs UpdatePersistencePlayers first, and loading
 * needs UpdateMemberPlayers afterwards.
 */
using Model.Event.Enum;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Model.Game.Data
{
    /// <summary>
    /// チームの設定(名前、部員、試合の登録メンバーと交代)
    /// Default* は部の登録(ベンチ入り18人は打順の9人が先頭、残りはベンチ外)、Current* は1試合分の複製。
    /// </summary>
    [DataContract]
    public class TeamSetting
    {
        /// <summary>
        /// All five member lists and the persistence list start empty rather than null, so the
        /// Concat-based views below work on a new team before anyone is added; the three colours
        /// start as White.
        /// </summary>
        public TeamSetting(string name, string initialName, TeamNumber teamNumber)
        {
            this.Name = name;
            this.InitialName = initialName;
            this.TeamNumber = teamNumber;
            this.UniformColor = ColorKind.White;
            this.ArmColor = ColorKind.White;
            this.LegColor = ColorKind.White;
            this.DefaultGameMembers = new List<GameMember>();
            this.DefaultOutSideMembers = new List<GameMember>();
            this.CurrentGameMembers = new List<GameMember>();
            this.CurrentOutSideMembers = new List<GameMember>();
            this.CurrentChangedMembers = new List<GameMember>();
            this.PersistencePlayers = new List<Player>();
        }

        #region チーム情報
        /// <summary> チーム名 </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary> 名前の編集に使う元のチーム名 </summary>
        public string OriginName => this.Name;

        /// <summary> 略称(1文字) </summary>
        [DataMember]
        public string InitialName { get; set; }

        /// <summary> チーム番号(自校はs000) </summary>
        [DataMember]
        public TeamNumber TeamNumber { get; private set; }

        /// <summary> 監督名 </summary>
        [DataMember]
        public string BossName { get; set; }

        /// <summary> 年目 </summary>
        [DataMember]
        public int SeasonCount { get; set; }

        /// <summary> ストーリーを語り終えた年月(「○年目 ○月」) </summary>
        [DataMember]
        public string StoryToldYearAndMonth { get; set; }

        /// <summary>
        /// The team colours are only stored here and reach the players when ApplyUniformSetting is
        /// called.
        /// </summary>
        [DataMember]
        public ColorKind UniformColor { get; set; }

        [DataMember]
        public ColorKind ArmColor { get; set; }

        [DataMember]
        public ColorKind LegColor { get; set; }

        /// <summary> ユニフォームの色を部員に反映する </summary>
        public void ApplyUniformSetting()
        {
            // Walks the combined Default lists, so club members left out of the squad are
            // recoloured too.
            foreach (var member in this.AllDefaultTeamMembers)
            {
                member.Player.UniformColor = this.UniformColor;
                member.Player.ArmColor = this.ArmColor;
                member.Player.LegColor = this.LegColor;
            }
        }
        #endregion

        #region 部員
        /// <summary> ベンチ入りの部員(打順の9人が先頭) </summary>
        [DataMember]
        public List<GameMember> DefaultGameMembers { get; set; }

        /// <summary> ベンチ外の部員 </summary>
        [DataMember]
        public List<GameMember> DefaultOutSideMembers { get; set; }

        /// <summary> 全部員 </summary>
        public List<GameMember> AllDefaultTeamMembers => this.DefaultGameMembers.Concat(this.DefaultOutSideMembers).ToList();

        /// <summary> 練習画面の全部員 </summary>
        public List<GameMember> PracticeSettingAllMember => this.AllDefaultTeamMembers;

        /// <summary> 主将 </summary>
        public GameMember CaptainMember => this.AllDefaultTeamMembers.FirstOrDefault(m => m.Player.IsCaptain);

        /// <summary> 全部員のスタミナを全回復する </summary>
        public void ClearStamina()
        {
            // Only the Default members are reset; Current copies made earlier by
            // CreateCurrentMembersFromDefault are not visited here.
            foreach (var member in this.AllDefaultTeamMembers)
            {
                member.ClearRemainingStamina();
            }
        }

        /// <summary> 保存する選手(各選手を一度だけ書くため) </summary>
        [DataMember]
        private List<Player> PersistencePlayers { get; set; }

        /// <summary>
        /// Covers every Default and Current list, so the same Player can appear several times,
        /// which is why the save path deduplicates.
        /// </summary>
        private IEnumerable<GameMember> AllMembers
            => this.DefaultGameMembers.Concat(this.DefaultOutSideMembers).Concat(this.CurrentGameMembers)
                .Concat(this.CurrentOutSideMembers).Concat(this.CurrentChangedMembers);

        /// <summary> 保存の前にメンバーの選手を保存用の一覧に集める </summary>
        public void UpdatePersistencePlayers()
        {
            // Distinct compares by reference, as Player does not override equality, so a Player
            // shared by several members is stored once; this must run before saving or the stored
            // list is stale.
            this.PersistencePlayers = this.AllMembers.Select(m => m.Player).Distinct().ToList();
        }

        /// <summary> 読込の後にメンバーを保存用の一覧の選手に結び直す </summary>
        public void UpdateMemberPlayers()
        {
            // Keys by PlayerId, so ToDictionary throws if two stored players share an id and the
            // lookup below throws if a member's id has no stored player; afterwards members with
            // the same id share one Player object again.
            var players = this.PersistencePlayers.ToDictionary(p => p.PlayerId);
            foreach (var member in this.AllMembers)
            {
                member.Player = players[member.PlayerId];
            }
        }
        #endregion

        #region 試合の登録メンバー
        /// <summary> 試合の登録メンバー(打順の9人の後に控え) </summary>
        [DataMember]
        public List<GameMember> CurrentGameMembers { get; set; }

        /// <summary> 試合に登録されていない部員 </summary>
        [DataMember]
        public List<GameMember> CurrentOutSideMembers { get; set; }

        /// <summary> この試合で交代して退いたメンバー </summary>
        [DataMember]
        public List<GameMember> CurrentChangedMembers { get; private set; }

        /// <summary> 出場中の9人(打順) </summary>
        public List<GameMember> CurrentPlayingMembers => this.CurrentGameMembers.Take(9).ToList();

        /// <summary> 控え </summary>
        public List<GameMember> CurrentSubMembers => this.CurrentGameMembers.Skip(9).ToList();

        /// <summary> 登録メンバーと退いたメンバー </summary>
        public List<GameMember> AllCurrentGameMembers => this.CurrentGameMembers.Concat(this.CurrentChangedMembers).ToList();

        /// <summary> この試合に出場したメンバー </summary>
        public List<GameMember> CurrentPlayedMembers => this.CurrentPlayingMembers.Concat(this.CurrentChangedMembers).ToList();

        /// <summary> この試合で投げた投手(登板順) </summary>
        public IEnumerable<GameMember> CurrentPitchedMembers
            => this.CurrentChangedMembers.Concat(this.CurrentGameMembers).Where(m => m.PitchingResult.ThrowBallCount > 0).ToList();

        /// <summary> 代打の候補(控えの野手) </summary>
        public List<GameMember> CurrentPinchHitters => this.CurrentSubMembers.Where(m => !m.IsPitcher).ToList();

        /// <summary> 代走の候補(控えの野手) </summary>
        public List<GameMember> CurrentPinchRunners => this.CurrentSubMembers.Where(m => !m.IsPitcher).ToList();

        /// <summary> 出場中の主将 </summary>
        public GameMember CurrentCaptainMember => this.CurrentPlayingMembers.FirstOrDefault(m => m.Player.IsCaptain);

        /// <summary> 出場中の投手 </summary>
        public GameMember CurrentPlayingPitcher => this.GetMember(DefensePosition.Pitcher);

        /// <summary> 指定の守備位置についているメンバー </summary>
        public GameMember GetMember(DefensePosition position) => this.CurrentPlayingMembers.FirstOrDefault(m => m.DefensePosition == position);

        /// <summary> 部員の登録から試合の登録メンバーを作る </summary>
        public void CreateCurrentMembersFromDefault()
        {
            // Rebuilding all three Current lists drops any state from a previous match, including
            // substitutions recorded in CurrentChangedMembers.
            this.CurrentGameMembers = this.DefaultGameMembers.Select(CreateCurrentMember).ToList();
            this.CurrentOutSideMembers = this.DefaultOutSideMembers.Select(CreateCurrentMember).ToList();
            this.CurrentChangedMembers = new List<GameMember>();
        }

        /// <summary>
        /// Copies position, UseKind and remaining stamina into a fresh GameMember built from the
        /// same Player, so the match can change these without touching the club registration.
        /// </summary>
        private static GameMember CreateCurrentMember(GameMember member)
            => new GameMember(member.Player, member.DefensePosition) { UseKind = member.UseKind, RemainingStamina = member.RemainingStamina };

        /// <summary> 試合前に組み替えた登録メンバーを部員の登録に戻す </summary>
        public void SetDefaultMembersFromGameMember()
        {
            // Captured once before either list is reassigned, so lookups still find every club
            // member after DefaultGameMembers is replaced.
            var defaults = this.AllDefaultTeamMembers;
            GameMember ToDefault(GameMember current)
            {
                // Single throws unless exactly one Default member has this player's id, so every
                // Current member must stem from the Default lists.
                var member = defaults.Single(m => m.Player.PlayerId == current.Player.PlayerId);
                member.DefensePosition = current.DefensePosition;
                member.UseKind = current.UseKind;
                return member;
            }

            // The Default lists keep their original GameMember objects but take the Current order,
            // so a reshuffled batting order or bench choice carries over.
            this.DefaultGameMembers = this.CurrentGameMembers.Select(ToDefault).ToList();
            this.DefaultOutSideMembers = this.CurrentOutSideMembers.Select(ToDefault).ToList();
        }

        /// <summary>
        /// 選手交代。inMemberがoutMemberの打順と守備位置を継ぎ、outMemberは退く。
        /// offenseは代打・代走、そうでなければ守備での交代。
        /// </summary>
        public void ChangeMember(GameMember outMember, GameMember inMember, bool offense, int inning)
        {
            // inMember is removed first so the index found next is taken after the shift; e.g.
            // with a substitute at index 10 and outMember at index 3, index stays 3. If inMember
            // is not in the list, Remove does nothing.
            this.CurrentGameMembers.Remove(inMember);
            // IndexOf gives -1 when outMember is not in the list, and the assignment below then
            // throws.
            var index = this.CurrentGameMembers.IndexOf(outMember);
            this.CurrentGameMembers[index] = inMember;
            // The leaving member still counts in CurrentPlayedMembers, team totals and
            // CurrentPitchedMembers through this list.
            this.CurrentChangedMembers.Add(outMember);
            // Records the 1-based batting slot the leaving player held, e.g. index 3 becomes
            // OrderNumber 4.
            outMember.OrderNumber = index + 1;

            // inMember takes over both the batting slot and the defensive position; IsMidway marks
            // it as entering mid-game.
            inMember.DefensePosition = outMember.DefensePosition;
            inMember.IsMidway = true;
            if (offense)
            {
                inMember.ChangedOffense = true;
                inMember.IsPinchHitter = true;
            }
            else
            {
                inMember.ChangedDefense = true;
                // A defensive replacement counts as relief only when it ends up as the current
                // pitcher.
                inMember.IsRelief = inMember.IsCurrentPitcher;
            }
        }

        /// <summary>
        /// 投手交代。控えからなら今の投手と入れ替え、出場中の野手なら今の投手がその守備位置に回る。
        /// </summary>
        public void ChangeMemberForPitcher(GameMember newPitcher, int inning)
        {
            // Read before any change, because both branches move this member off the mound.
            var pitcher = this.GetMember(DefensePosition.Pitcher);
            // Only the nine playing members count here; a substitute falls to the else branch.
            if (this.CurrentPlayingMembers.Contains(newPitcher))
            {
                // Swaps positions: the old pitcher takes the fielder's spot, stays in the batting
                // order and is flagged as moved from the mound.
                pitcher.DefensePosition = newPitcher.DefensePosition;
                pitcher.ChangeFromPitcher = true;
                pitcher.ChangedDefense = true;
                newPitcher.DefensePosition = DefensePosition.Pitcher;
                newPitcher.ChangedDefense = true;
            }
            else
            {
                // A bench pitcher replaces the current one through ChangeMember, which retires the
                // old pitcher into CurrentChangedMembers.
                this.ChangeMember(pitcher, newPitcher, false, inning);
            }

            // Set in both branches, overriding whatever ChangeMember derived from
            // IsCurrentPitcher.
            newPitcher.IsRelief = true;
        }

        /// <summary> 控えで投げられる投手(スタミナが交代の目安以上)のうち最も良い投手 </summary>
        public GameMember GetSubPitcher()
            => this.CurrentSubMembers.Where(m => m.IsPitcher && m.RemainingStaminaRasio >= Constants.ChangePitcherStamina)
                .OrderByDescending(m => m.PitcherTotal).FirstOrDefault();

        /// <summary> 指定の守備位置を最もうまく守れる控えの野手 </summary>
        public GameMember GetSubFielder(DefensePosition position)
            => this.CurrentSubMembers.Where(m => !m.IsPitcher)
                .OrderByDescending(m => m.Player.FielderAbility.GetDefenseAbility(position)).FirstOrDefault();

        /// <summary> 登録メンバーの投手で投手能力が最も高いかどうか </summary>
        public bool IsAce(GameMember member)
            => member.IsPitcher && member.PitcherTotal >= this.AllCurrentGameMembers.Where(m => m.IsPitcher).Max(m => m.PitcherTotal);

        /// <summary> この回に守備固めで入った野手1人につき守備力+1 </summary>
        public double DefenseUpValueByChangeMember => this.CurrentPlayingMembers.Count(m => m.ChangedDefense && !m.IsCurrentPitcher);

        /// <summary>
        /// Match totals include members who were substituted out, so hits, errors and caught steals
        /// by departed players still count.
        /// </summary>
        public int HitCount => this.AllCurrentGameMembers.Sum(m => m.BattingResult.HitCount);
        public int ErrorCount => this.AllCurrentGameMembers.Sum(m => m.BattingResult.ErrorCount);
        public int StealOutCount => this.AllCurrentGameMembers.Sum(m => m.BattingResult.StealOutCount);
        #endregion

        #region チームの強さ(部員の登録のスタメン9人と控えから)
        /// <summary>
        /// Strength is measured from the Default registration, not the match copy, so substitutions
        /// during a game leave these figures unchanged.
        /// </summary>
        private List<GameMember> Starters => this.DefaultGameMembers.Take(9).ToList();

        /// <summary>
        /// Returns 0 for an empty registration, where Average would otherwise throw.
        /// </summary>
        private double StartersAverage(Func<GameMember, double> value) => this.Starters.Count == 0 ? 0 : this.Starters.Average(value);

        /// <summary> 打 </summary>
        public double Batting => this.StartersAverage(m => m.BatterAbility);

        /// <summary> 走 </summary>
        public double Run => this.StartersAverage(m => m.RunnerAbility);

        /// <summary> 守 </summary>
        public double Defense => this.StartersAverage(m => m.Player.FielderAbility.GetDefenseAbility(m.DefensePosition));

        /// <summary> 智 </summary>
        public double Wisdom => this.StartersAverage(m => m.Wisdom);

        /// <summary> 投(先発投手) </summary>
        public double Pitching => this.Starters.FirstOrDefault(m => m.DefensePosition == DefensePosition.Pitcher)?.PitcherTotal ?? 0;

        /// <summary> 層(控えの平均) </summary>
        public double Bench
        {
            get
            {
                // Members past the ninth form the bench; each counts by pitching total if a
                // pitcher, otherwise by fielding total, and an empty bench gives 0.
                var bench = this.DefaultGameMembers.Skip(9).ToList();
                return bench.Count == 0 ? 0 : bench.Average(m => m.IsPitcher ? m.PitcherTotal : m.Player.FielderAbility.Total);
            }
        }

        /// <summary> 総合力(6つの平均) </summary>
        public double Total => (this.Batting + this.Run + this.Defense + this.Wisdom + this.Pitching + this.Bench) / 6;

        /// <summary>
        /// The integer views truncate toward zero, e.g. a Batting of 45.9 shows as 45; Total
        /// averages the six doubles first, so 50, 40, 60, 30, 70 and 20 give 45.
        /// </summary>
        public int Batting_ => (int)this.Batting;
        public int Run_ => (int)this.Run;
        public int Defense_ => (int)this.Defense;
        public int Wisdom_ => (int)this.Wisdom;
        public int Pitching_ => (int)this.Pitching;
        public int Bench_ => (int)this.Bench;
        public int Total_ => (int)this.Total;

        /// <summary> 総合力から見た学校のランク </summary>
        public SchoolGradeKind SchoolGradeKindByTotal => SchoolGradeKindHelper.GetSchoolGrade(this.Total);
        #endregion
    }
}
