/*
 * Checks the enum helper predicates against the enum member names, so a member added or moved out
 * of the order the helpers rely on fails here. Each predicate's expected value is worked out from
 * the member's name or numeric value, then compared with what the helper returns.
 */
using System;
using System.Linq;
using Model.Game.Enum;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// Range checks that depend on the order of the enums they test.
    /// </summary>
    public class EnumHelperTests
    {
        [Fact]
        public void BattingResultRangesMatchTheKindsTheyName()
        {
            // Every member is checked, so a new kind that breaks the naming scheme fails the test.
            foreach (BattingResultKind kind in Enum.GetValues(typeof(BattingResultKind)))
            {
                var name = kind.ToString();
                // Hits are recognised only by name suffix, so any kind ending in Double, Triple or
                // Homerun also counts as a hit.
                bool hit = name.EndsWith("Hit") || name.EndsWith("Double") || name.EndsWith("Triple") || name.EndsWith("Homerun");
                // An infield hit is a hit whose name starts with a fielding position.
                bool infieldHit = hit && new[] { "Pitcher", "Catcher", "First", "Second", "Third", "Short" }.Any(name.StartsWith);
                // These kinds must not count as at-bats, and Invalid is grouped with walks,
                // hit-by-pitch and sacrifices here.
                bool walkOrSacrifice = kind == BattingResultKind.Invalid || kind == BattingResultKind.FourBall || kind == BattingResultKind.DeadBall || name.StartsWith("Sacrifice");

                // The member name is the assertion message, so a failure shows which kind
                // disagrees.
                Assert.True(hit == kind.IsHit(), name);
                Assert.True(infieldHit == BattingResultKindHelper.IsInFielderHit(kind), name);
                Assert.True(name.EndsWith("Double") == BattingResultKindHelper.IsTwoBaseHit(kind), name);
                Assert.True(name.EndsWith("Triple") == BattingResultKindHelper.IsThreeBaseHit(kind), name);
                Assert.True(name.EndsWith("Homerun") == BattingResultKindHelper.IsHomeRun(kind), name);
                Assert.True(name.EndsWith("Error") == BattingResultKindHelper.IsError(kind), name);
                Assert.True(!walkOrSacrifice == BattingResultKindHelper.IsBatCount(kind), name);
            }
        }

        [Fact]
        public void FieldHelpersCoverTheWholeField()
        {
            var positions = DefensePositionHelper.GetEnums;
            // Nine distinct values means one per fielding position with no repeats.
            Assert.Equal(9, positions.Distinct().Count());
            Assert.DoesNotContain(DefensePosition.Sub, positions);
            Assert.Contains(DefensePosition.Right, positions);

            foreach (PitchingCourse course in Enum.GetValues(typeof(PitchingCourse)))
            {
                // Courses whose numeric value is at most 3 must be strikes and all others balls,
                // so this depends on the strike courses coming first.
                Assert.True((int)course <= 3 == course.IsStrike(), course.ToString());
            }
        }
    }
}
