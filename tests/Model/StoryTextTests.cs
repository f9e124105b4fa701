using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Model.Event;
using Model.Event.Enum;
using Model.Game.Enum;
using Model.PlayerData.Enum;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// The month's story as the season screen shows it, and the choices it offers.
    /// </summary>
    public class StoryTextTests
    {
        /// <summary>
        /// Checks the lines as StoryTextView reads them and answers the choice at their end as
        /// SelectItemControl does.
        /// </summary>
        private static (SelectEventKind kind, List<string> after) Answer(List<string> texts, int index)
        {
            CheckDirectives(texts);
            var lines = texts.Last().Split('\n');
            Assert.StartsWith("★選択肢:", lines[0]);
            Assert.InRange(lines.Length - 1, 2, 4);
            Assert.InRange(index, 0, lines.Length - 2);
            var kind = (SelectEventKind)Enum.Parse(typeof(SelectEventKind), lines[0].Substring("★選択肢:".Length));

            EVManager.Instance.ExecuteSelectEvent(kind, index);

            var after = StoryTextCreator.GetTextsAfterSelectEvent();
            CheckDirectives(after);
            Assert.Contains(after, t => !t.StartsWith("★"));
            return (kind, after);
        }

        /// <summary>
        /// A member directive needs its member, and a directive right after another is shown as
        /// plain text; a choice that is not the last line loses the lines after it.
        /// </summary>
        private static void CheckDirectives(List<string> texts)
        {
            var members = EVManager.Instance.MembersForStoryText;
            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i].StartsWith("★メンバ能力:"))
                {
                    Assert.InRange(int.Parse(texts[i].Substring("★メンバ能力:".Length)), 0, members.Count - 1);
                }

                if (texts[i].StartsWith("★メンバ画像:"))
                {
                    Assert.NotEmpty(members);
                }

                if (texts[i].StartsWith("★選択肢:"))
                {
                    Assert.Equal(texts.Count - 1, i);
                }

                if (i > 0 && texts[i].StartsWith("★"))
                {
                    Assert.False(texts[i - 1].StartsWith("★"), texts[i - 1] + " / " + texts[i]);
                }
            }
        }

        [Fact]
        public void EachStoryEventIsOfferedWhenItsConditionHoldsAndItsChoiceIsApplied()
        {
            var manager = EngineTests.NewCareer();
            var members = manager.TeamSetting.AllDefaultTeamMembers;

            // April: the captain is picked from the second-years, once.
            var (kind, after) = Answer(StoryTextCreator.GetTexts(), 1);
            Assert.Equal(SelectEventKind.NextCaptain, kind);
            var captain = manager.MembersForStoryText[1];
            Assert.Same(captain, manager.TeamSetting.CaptainMember);
            Assert.Contains(after, t => t.Contains(captain.Name));
            // A month's lines, its choice included, are told once.
            Assert.Empty(StoryTextCreator.GetTexts());

            // May: the training policy, once a season.
            manager.Month = 5;
            (kind, after) = Answer(StoryTextCreator.GetTexts(), 2);
            Assert.Equal(SelectEventKind.TrainingPolicy, kind);
            Assert.Equal(TrainingPolicyKind.Defense, manager.TrainingPolicyKind);
            Assert.Contains(after, t => t.Contains("守備力重視タイプ"));
            Assert.DoesNotContain(StoryTextCreator.GetTexts(), t => t.StartsWith("★選択肢:"));

            // December: a power hitter without power may turn into an average hitter.
            manager.Month = 12;
            var fielder = members.First(m => !m.IsPitcher);
            fielder.Player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.PowerHitter;
            fielder.Player.FielderAbility.Power = 1;
            (kind, _) = Answer(StoryTextCreator.GetTexts(), 0);
            Assert.Equal(SelectEventKind.SpecialAbilityChange, kind);
            Assert.Equal(SpecialFielderAbility.AverageHitter, manager.MembersForStoryText[0].Player.FielderAbility.SpecialFielderAbility);

            // February: a second-year who seldom plays gets a role off the bench, a pitcher the
            // relief role.
            manager.Month = 2;
            foreach (var pitcher in new[] { false, true })
            {
                foreach (var m in members.Where(m => m.Player.Grade == 2))
                {
                    m.Player.InitialAbility = m.IsPitcher == pitcher ? InitialAbility.E : InitialAbility.D;
                }

                manager.TeamSetting.StoryToldYearAndMonth = null;
                (kind, after) = Answer(StoryTextCreator.GetTexts(), 0);
                Assert.Equal(pitcher ? SelectEventKind.ReliefExpert : SelectEventKind.SuperSub, kind);
                var expected = pitcher ? SpecialPitcherAbility.SoulPitch.GetStringValue() : SpecialFielderAbility.PinchHitter.GetStringValue();
                Assert.Equal(expected, manager.MembersForStoryText[0].SpecialAbilityString);
                Assert.Contains(after, t => t.Contains(expected));
            }

            // No event in a month without one, and the months' lines are plain text.
            manager.Month = 1;
            Assert.DoesNotContain(StoryTextCreator.GetTexts(), t => t.StartsWith("★"));
        }

        [Fact]
        public void TheFirstMonthStartsTheTutorialMatchOnce()
        {
            SystemSetting.Instance.PlayedTutorialGame = false;
            SystemSetting.Instance.PlayedSeveralYears = false;
            try
            {
                var manager = EngineTests.NewCareer();
                Assert.False(manager.IsActiveCup);

                StoryTextCreator.GetTexts();

                Assert.Equal(CupKind.TutorialGame, manager.CurrentCup);
                var game = EngineTests.PlayToEnd(manager.CreateGameManager(null)).GameData;
                Assert.True(game.IsTutorialGame);
                Assert.Equal(TeamNumber.s003, game.ComTeamSetting.TeamNumber);

                var kind = game.RunScoreDeltaForUser > 0 ? GameResultKind.Win
                    : game.RunScoreDeltaForUser < 0 ? GameResultKind.Lose : GameResultKind.Draw;
                manager.ApplyGameResult(kind, game.ComTeamSetting.SchoolGradeKindByTotal, game.ComTeamSetting.TeamNumber);
                // As the result screen does after the tutorial.
                SystemSetting.Instance.PlayedTutorialGame = true;

                StoryTextCreator.GetTexts();
                Assert.False(manager.IsActiveCup);
                Assert.Equal(0, manager.GameCount);
            }
            finally
            {
                SystemSetting.Instance.PlayedTutorialGame = false;
            }
        }
    }
}
