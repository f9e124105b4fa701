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
        /// <summary>
        /// Accepts three position enums; a DefensePosition is reduced to its DefenseType first, so
        /// it colours the same as that type.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is DefensePosition)
            {
                DefensePosition defensePosition = (DefensePosition)value;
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
            // Any other type, including null, throws.
            throw new Exception("Invalid Type(PositionToBrushConverter)");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Colour groups: catcher red, pure infield blue, infield with another role yellow,
        /// outfield green, pitcher and DH gray, utility infielder yellow-to-blue.
        /// </summary>
        public static GradientColor ConvertDefenseTypeToBrush(DefenseType defenseType)
        {
            switch (defenseType)
            {
                case DefenseType.C:
                    return GradientColor.RedBrush;

                case DefenseType.IF:
                    return GradientColor.BlueBrush;

                case DefenseType.IF_C:
                case DefenseType.IF_OF:
                case DefenseType.IF_P:
                case DefenseType.IF_2B_SS:
                case DefenseType.IF_1B:
                    return GradientColor.YellowBrush;

                case DefenseType.OF:
                case DefenseType.OF_P:
                case DefenseType.OF_IF:
                case DefenseType.OF_LCF:
                    return GradientColor.GreenBrush;

                case DefenseType.P:
                case DefenseType.DH:
                    return GradientColor.GrayBrush;

                case DefenseType.IF_UT:
                    return GradientColor.YellowToBlueBrush;

                // Unlisted values throw, so each new DefenseType member needs a case.
                default:
                    throw new Exception("Invalid DefenseType");
            }
        }

        /// <summary>
        /// Same colours as the DefenseType overload for shared names, plus two-colour gradients for
        /// catcher-with-sub-position kinds; the two switches must be kept in step.
        /// </summary>
        public static GradientColor ConvertDefenseTypeToBrush(DefenseTypeIncludingSubPos defenseType)
        {
            switch (defenseType)
            {
                case DefenseTypeIncludingSubPos.C:
                    return GradientColor.RedBrush;

                case DefenseTypeIncludingSubPos.IF:
                    return GradientColor.BlueBrush;

                case DefenseTypeIncludingSubPos.IF_C:
                case DefenseTypeIncludingSubPos.IF_OF:
                case DefenseTypeIncludingSubPos.IF_P:
                case DefenseTypeIncludingSubPos.IF_2B_SS:
                case DefenseTypeIncludingSubPos.IF_1B:
                    return GradientColor.YellowBrush;

                case DefenseTypeIncludingSubPos.OF:
                case DefenseTypeIncludingSubPos.OF_P:
                case DefenseTypeIncludingSubPos.OF_IF:
                case DefenseTypeIncludingSubPos.OF_LCF:
                    return GradientColor.GreenBrush;

                case DefenseTypeIncludingSubPos.P:
                case DefenseTypeIncludingSubPos.DH:
                    return GradientColor.GrayBrush;

                case DefenseTypeIncludingSubPos.IF_UT:
                    return GradientColor.YellowToBlueBrush;
                // C_OF is given red-to-yellow and C_IF red-to-green.
                case DefenseTypeIncludingSubPos.C_OF:
                    return GradientColor.RedToYellowBrush;
                case DefenseTypeIncludingSubPos.C_IF:
                    return GradientColor.RedToGreenBrush;

                default:
                    throw new Exception("Invalid DefenseType");
            }
        }
    }
}
