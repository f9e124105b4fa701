/*
 * Turns a defence position, a defence type or a sub-position-aware defence type into a
 * GradientColor brush for bindings. Convert dispatches on the runtime type of the value, and every
 * path ends in one of the two ConvertDefenseTypeToBrush overloads that hold the colour table. A
 * DefensePosition is first reduced through DefensePositionHelper.ConvertDefenseType, so its colour
 * follows whatever type that helper returns.
 */
using Model.Game.Enum;
using Model.PlayerData.Enum;
using Brivivel.Utilities;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brivivel.UI.Converter
{
    public class PositionToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The three enum types are distinct, so at most one check matches and their order does
            // not change the result.
            if(value is DefensePosition)
            {
                DefensePosition defensePosition = (DefensePosition)value;
                // The compiler chooses the ConvertDefenseTypeToBrush overload from the helper's
                // declared return type.
                return ConvertDefenseTypeToBrush(DefensePositionHelper.ConvertDefenseType(defensePosition));
            }
            if(value is DefenseType)
            {
                DefenseType defenseType = (DefenseType)value;
                return ConvertDefenseTypeToBrush(defenseType);
            }
            if (value is DefenseTypeIncludingSubPos)
            {
                DefenseTypeIncludingSubPos defenseType = (DefenseTypeIncludingSubPos)value;
                return ConvertDefenseTypeToBrush(defenseType);
            }
            // Null and any other type, including a plain int, end here with an exception instead
            // of a default brush.
            throw new Exception("Invalid Type(PositionToBrushConverter)");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Colour groups: catcher red, infielder blue, each infield position yellow, outfield green,
        /// pitcher and no position gray, all-round yellow-to-blue.
        /// </summary>
        public static GradientColor ConvertDefenseTypeToBrush(DefenseType defenseType)
        {
            // Stacked case labels fall through to one return, so a new position needs a label in
            // the right group; a value left out reaches default and throws.
            switch (defenseType)
            {
                case DefenseType.Catcher:
                    return GradientColor.RedBrush;

                case DefenseType.Infielder:
                    return GradientColor.BlueBrush;

                case DefenseType.First:
                case DefenseType.Second:
                case DefenseType.Third:
                case DefenseType.Short:
                    return GradientColor.YellowBrush;

                case DefenseType.Outfielder:
                case DefenseType.Left:
                case DefenseType.Center:
                case DefenseType.Right:
                    return GradientColor.GreenBrush;

                case DefenseType.Pitcher:
                case DefenseType.Nothing:
                    return GradientColor.GrayBrush;

                case DefenseType.All:
                    return GradientColor.YellowToBlueBrush;

                default:
                    throw new Exception("Invalid DefenseType");
            }
        }

        /// <summary>
        /// Same colours as the DefenseType overload for shared names, with the pitcher-and-fielder
        /// kinds in their fielding group; the two switches must be kept in step.
        /// </summary>
        public static GradientColor ConvertDefenseTypeToBrush(DefenseTypeIncludingSubPos defenseType)
        {
            // Plain Pitcher stays gray here, while the combined pitcher kinds take their fielding
            // colour.
            switch (defenseType)
            {
                case DefenseTypeIncludingSubPos.Catcher:
                    return GradientColor.RedBrush;

                case DefenseTypeIncludingSubPos.Infielder:
                    return GradientColor.BlueBrush;

                case DefenseTypeIncludingSubPos.First:
                case DefenseTypeIncludingSubPos.Second:
                case DefenseTypeIncludingSubPos.Third:
                case DefenseTypeIncludingSubPos.Short:
                // PitcherAndInFielder joins the single infield positions in yellow, not the blue
                // used for Infielder.
                case DefenseTypeIncludingSubPos.PitcherAndInFielder:
                    return GradientColor.YellowBrush;

                case DefenseTypeIncludingSubPos.Outfielder:
                // PitcherAndOutFielder shares the outfield green.
                case DefenseTypeIncludingSubPos.PitcherAndOutFielder:
                case DefenseTypeIncludingSubPos.Left:
                case DefenseTypeIncludingSubPos.Center:
                case DefenseTypeIncludingSubPos.Right:
                    return GradientColor.GreenBrush;

                case DefenseTypeIncludingSubPos.Pitcher:
                case DefenseTypeIncludingSubPos.Nothing:
                    return GradientColor.GrayBrush;

                case DefenseTypeIncludingSubPos.All:
                    return GradientColor.YellowToBlueBrush;

                // An unlisted value throws with the same message as the DefenseType overload.
                default:
                    throw new Exception("Invalid DefenseType");
            }
        }
    }
}
