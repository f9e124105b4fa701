/*
 * Checks that PositionToBrushConverter gives a GradientColor for every DefensePosition except
 * Outside, gives GrayBrush for Sub, and throws when handed a DefenseType value instead of a
 * DefensePosition.
 */
using System;
using System.Linq;
using Brivivel.UI.Converter;
using Brivivel.Utilities;
using Model.Game.Enum;
using Xunit;

namespace Tests.App
{
    public class ScreensTests
    {
        [Fact]
        public void EveryPositionAMemberHoldsHasAColour()
        {
            var converter = new PositionToBrushConverter();
            foreach (var position in Enum.GetValues(typeof(DefensePosition)).Cast<DefensePosition>().Where(p => p != DefensePosition.Outside))
            {
                Assert.IsType<GradientColor>(converter.Convert(position, typeof(GradientColor), null, null));
            }
            Assert.Equal(GradientColor.GrayBrush, converter.Convert(DefensePosition.Sub, typeof(GradientColor), null, null));
            // Assert.Throws passes only for exactly Exception, so a derived type such as
            // ArgumentException would fail this check.
            Assert.Throws<Exception>(() => converter.Convert(global::Model.PlayerData.Enum.DefenseType.Invalid, typeof(GradientColor), null, null));
        }
    }
}
