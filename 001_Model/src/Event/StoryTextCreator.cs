/*
 * Builds the story lines for the current month, reading and updating the shared EVManager
 * instance. GetTexts is called first. It may tell of a school rank change, and then, only once per
 * month as recorded in TeamSetting.StoryToldYearAndMonth, it adds the month's lines, which can end
 * with a choice line built by SelectItem. Before a choice it fills EVManager.MembersForStoryText,
 * and the marker lines and GetTextsAfterSelectEvent later index into that list. After the pick,
 * GetTextsAfterSelectEvent reads SelectEventKind and SelectIndex to build the follow-up lines. A
 * captain event with only one candidate calls ExecuteSelectEvent itself instead of offering a
 * choice.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Model.Event.Enum;
using Model.Game.Data;
using Model.PlayerData.Enum;

namespace Model.Event
{
    /// <summary>
    /// 月ごとのストーリー文章を作成する
    /// </summary>
    /// <remarks>
    /// StoryTextView shows one line a tap. A "★選択肢:&lt;SelectEventKind&gt;" line carries its
    /// options on the following lines of the same string and comes last, because the lines after
    /// a choice are replaced by GetTextsAfterSelectEvent. "★メンバ画像:" and "★メンバ能力:n" show a
    /// member of EVManager.MembersForStoryText and are always followed by a plain line.
    /// </remarks>
    public static class StoryTextCreator
    {
        /// <summary>
        /// These are marker prefixes written into the line list. The ability marker is followed by
        /// an index into MembersForStoryText, and SelectItemKey is followed by the event kind and
        /// the options.
        /// </summary>
        private const string SelectItemKey = "★選択肢:";
        private const string MemberAbilityKey = "★メンバ能力:";
        private const string MemberAbilityClearKey = "★メンバ能力クリア:";
        private const string MemberImageKey = "★メンバ画像:";
        private const string MemberImageClearKey = "★メンバ画像クリア:";

        /// <summary>
        /// 今月の文章を取得する（選択イベントがあれば最後に付く。今月の分は初回だけ）
        /// </summary>
        public static List<string> GetTexts()
        {
            var ev = EVManager.Instance;
            var texts = new List<string>();
            // The list is reset on every call, so the indices in marker lines refer only to
            // members added during this call. The month branches below append to it or replace it.
            ev.MembersForStoryText = new List<GameMember>();

            // The rank change is told once, at the first story after the match that caused it.
            if (ev.SchoolGradeChanged.HasValue)
            {
                texts.Add($"学校の評判が{(ev.SchoolGradeChanged.Value ? "上がった" : "下がった")}。今の評判は「{ev.SchoolGradeString}」だ。");
                // The flag is cleared after telling so the next call does not repeat it. This step
                // runs before the once-per-month check, so a rank change is told even when the
                // month's lines were already told.
                ev.SchoolGradeChanged = null;
            }

            // A month's lines, its choice included, are told once; the career keeps the month told.
            if (ev.TeamSetting.StoryToldYearAndMonth == ev.YearAndMonth)
            {
                // On a repeat call in the same month, only the rank line, if any, is returned, and
                // the list may be empty.
                return texts;
            }

            // The month is recorded before the lines are built, so a second call in the same month
            // returns early even if the choice offered below has not been answered.
            ev.TeamSetting.StoryToldYearAndMonth = ev.YearAndMonth;
            switch (ev.Month)
            {
                case 4:
                    texts.Add(ev.SeasonCount == 1
                        ? $"{ev.TeamName}野球部の監督に就任した。目指すは甲子園優勝だ！"
                        : $"{ev.SeasonCount}年目の春が来た。");
                    // This counts first-years among all default team members. For example, five
                    // members with Grade 1 give the number 5.
                    texts.Add($"新入部員が{ev.TeamSetting.AllDefaultTeamMembers.Count(m => m.Player.Grade == 1)}人入部した。");

                    // The tutorial match is the first month's cup; the season screen waits for it.
                    if (ev.NeedTutorialGame && !ev.IsActiveCup)
                    {
                        // The cup is set only when no cup is active, so a running cup is not
                        // overwritten. The check below also covers a tutorial cup that was set on
                        // an earlier call.
                        ev.CurrentCup = CupKind.TutorialGame;
                        ev.GameRound = 1;
                    }

                    if (ev.CurrentCup == CupKind.TutorialGame)
                    {
                        texts.Add("まずは練習試合で、チームの力を確かめよう。");
                    }

                    AddNextCaptainEvent(ev, texts);
                    break;
                case 5:
                    // The choice is offered while fewer policies are recorded than seasons played.
                    // For example, in season 2 with one history entry it is offered, and after the
                    // second pick it is not. A null history counts as zero.
                    if ((ev.TrainingPolicyKindHistories?.Count ?? 0) < ev.SeasonCount)
                    {
                        texts.Add("チームの育成方針を決めよう。");
                        // The options are every TrainingPolicyKind value in declaration order,
                        // each shown by its string value.
                        texts.Add(SelectItem(SelectEventKind.TrainingPolicy,
                            System.Enum.GetValues(typeof(TrainingPolicyKind)).Cast<TrainingPolicyKind>().Select(k => k.GetStringValue()).ToArray()));
                    }

                    break;
                case 7:
                    texts.Add("夏の予選が始まった。目指すは甲子園だ！");
                    break;
                case 8:
                    texts.Add(ev.CurrentCup == CupKind.SummerKoshien
                        ? "夏の予選を勝ち抜いた！ いよいよ夏の甲子園だ！"
                        : "夏の予選が終わった。甲子園には届かなかった。");
                    break;
                case 9:
                    texts.Add("3年生が引退し、新チームで秋の予選リーグに挑む。");
                    break;
                case 10:
                    texts.Add(ev.CurrentCup == CupKind.AutumnCup
                        ? "秋の予選リーグを突破した！ 秋季決勝大会に挑む。"
                        : "秋の予選リーグで敗れた。春に向けて鍛え直そう。");
                    break;
                case 11:
                    texts.Add("ドラフト会議が開かれた。");
                    // Each drafted graduate gets one line naming the player and the draft rank.
                    if (ev.ExistLatestDraftPlayers)
                    {
                        texts.AddRange(ev.LatestDraftPlayers.Select(p => $"卒業生の{p.Name}が{p.Draft}位で指名された！"));
                    }
                    else
                    {
                        texts.Add("今年は卒業生の指名はなかった。");
                    }

                    break;
                case 12:
                    AddSpecialAbilityChangeEvent(ev, texts);
                    break;
                case 1:
                    texts.Add("新しい年が明けた。");
                    break;
                case 2:
                    AddSuperSubEvent(ev, texts);
                    break;
                case 3:
                    texts.Add("卒業式が行われ、3年生が巣立っていった。");
                    if (ev.CurrentCup == CupKind.SpringKoshien)
                    {
                        texts.Add("秋季決勝大会の優勝で、春の甲子園に選ばれた！");
                    }

                    break;
            }

            return texts;
        }

        /// <summary>
        /// 選択イベントの実行後の文章を取得する
        /// </summary>
        public static List<string> GetTextsAfterSelectEvent()
        {
            var ev = EVManager.Instance;
            var texts = new List<string>();
            // For the captain choice, the chosen index picks the candidate. The other events add a
            // single member, so they use index 0. A null list gives null, and ElementAtOrDefault
            // also gives null past the end.
            var member = ev.MembersForStoryText?.ElementAtOrDefault(
                ev.SelectEventKind == SelectEventKind.NextCaptain ? ev.SelectIndex : 0);

            switch (ev.SelectEventKind)
            {
                case SelectEventKind.TrainingPolicy:
                    texts.Add($"育成方針を「{ev.TrainingPolicyKindString}」にした。");
                    break;
                case SelectEventKind.NextCaptain:
                    texts.Add($"{member.Name}が主将に決まった！");
                    texts.Add(MemberAbilityClearKey);
                    break;
                case SelectEventKind.SuperSub:
                case SelectEventKind.ReliefExpert:
                case SelectEventKind.SpecialAbilityChange:
                    // The last option of each of these events keeps the player as he is.
                    var lastIndex = ev.SelectEventKind == SelectEventKind.SuperSub ? 3 : 1;
                    if (ev.SelectIndex == lastIndex)
                    {
                        texts.Add($"{member.Name}には、今のまま頑張ってもらおう。");
                    }
                    else
                    {
                        // Index 0 shows the single member that these events added. The ability
                        // marker comes before the plain line that follows it.
                        texts.Add(MemberAbilityKey + "0");
                        texts.Add(ev.SelectEventKind == SelectEventKind.SpecialAbilityChange
                            ? $"{member.Name}は新しい才能に目覚めた！"
                            : $"{member.Name}の特殊能力が「{member.SpecialAbilityString}」になった！");
                    }

                    // This clears the member image shown by the MemberImageKey line that the
                    // offering method added.
                    texts.Add(MemberImageClearKey);
                    break;
            }

            return texts;
        }

        /// <summary>
        /// The result is one string: the marker and kind on the first line, then one option per
        /// line. For example, SpecialAbilityChange with two options gives three lines joined by
        /// "\n".
        /// </summary>
        private static string SelectItem(SelectEventKind kind, params string[] items)
            => SelectItemKey + kind + "\n" + string.Join("\n", items);

        private static void AddNextCaptainEvent(EVManager ev, List<string> texts)
        {
            // Each April the captain for after the summer is picked from the second-years; in
            // the first season there is no captain yet.
            var candidates = ev.NextCaptainList;
            // No event happens when there are no candidates, or when one of them is already
            // captain, which means this season's pick has been made.
            if (candidates.Count == 0 || candidates.Any(m => m.Player.IsCaptain))
            {
                return;
            }

            texts.Add(ev.TeamSetting.CaptainMember == null
                ? "チームをまとめる主将を決めよう。"
                : "3年生の引退後にチームを引っ張る、次の主将を決めよう。");
            // The list is replaced, so marker indices and SelectIndex match positions in
            // candidates.
            ev.MembersForStoryText = candidates;

            // A choice needs two options; a single candidate simply takes the post.
            if (candidates.Count == 1)
            {
                // The choice is applied at once with index 0, so no choice line is added for this
                // case.
                ev.ExecuteSelectEvent(SelectEventKind.NextCaptain, 0);
                texts.Add(MemberImageKey);
                texts.Add($"主将は{candidates[0].Name}に決まった。");
                texts.Add(MemberImageClearKey);
                return;
            }

            // Each candidate gets an ability marker with its own index followed by its description
            // line, so marker i shows candidates[i].
            for (int i = 0; i < candidates.Count; i++)
            {
                texts.Add(MemberAbilityKey + i);
                texts.Add($"候補：{candidates[i].GradeString} {candidates[i].Name}（{candidates[i].Player.PersonalityKindString}）");
            }

            texts.Add(SelectItem(SelectEventKind.NextCaptain, candidates.Select(m => m.Name).ToArray()));
        }

        private static void AddSpecialAbilityChangeEvent(EVManager ev, List<string> texts)
        {
            // The call returns null when no member qualifies. When the fielder ability is not
            // Invalid, it is used in preference to the pitcher ability.
            var member = ev.GetSpecialAbilityChangeMemberAndAbility(out var fielderAbility, out var pitcherAbility);
            if (member == null)
            {
                return;
            }

            var ability = fielderAbility != SpecialFielderAbility.Invalid
                ? fielderAbility.GetStringValue()
                : pitcherAbility.GetStringValue();
            // The member is appended to the list reset in GetTexts, which is empty in this month,
            // so the member has index 0 as GetTextsAfterSelectEvent expects.
            ev.MembersForStoryText.Add(member);
            texts.Add(MemberImageKey);
            texts.Add($"{member.GradeString}の{member.Name}には「{ability}」の才能が眠っているかもしれない。");
            texts.Add("ダメ元で試してみるか？");
            texts.Add(SelectItem(SelectEventKind.SpecialAbilityChange, "試してみる", "やめておく"));
        }

        private static void AddSuperSubEvent(EVManager ev, List<string> texts)
        {
            var member = ev.GetSuperSubEventMember();
            if (member == null)
            {
                return;
            }

            // As in the December event, the member is the only entry, at index 0.
            ev.MembersForStoryText.Add(member);
            texts.Add(MemberImageKey);

            // A pitcher is offered the relief role; any other player a role off the bench.
            if (member.IsPitcher)
            {
                texts.Add($"{member.GradeString}の{member.Name}は、まだ試合で投げる機会が少ない。");
                texts.Add("中継ぎとして鍛えてみるか？");
                texts.Add(SelectItem(SelectEventKind.ReliefExpert, "中継ぎの達人にする", "今のままでいく"));
            }
            else
            {
                texts.Add($"{member.GradeString}の{member.Name}は、まだ試合に出る機会が少ない。");
                texts.Add("ベンチからチームを支える役目を任せてみるか？");
                texts.Add(SelectItem(SelectEventKind.SuperSub, "代打の切り札にする", "代走の切り札にする", "守備固めにする", "今のままでいく"));
            }
        }
    }
}
