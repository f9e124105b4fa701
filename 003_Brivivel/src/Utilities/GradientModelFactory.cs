/*
 * Maps each GradientColor value to a GradientModel built from SkiaSharp colours, using one switch
 * that builds a new model on every call. Liner and Radial wrap their packed colour values in
 * SKColor and tag them with a shader type. UnderLine adds explicit stop positions so it gets a
 * hard edge instead of a blend. A value with no case in the switch throws, so any new
 * GradientColor member needs a case here before a shape can use it.
 */
using System;
using SkiaSharp;

namespace Brivivel.Utilities
{
    /// <summary>
    /// The preset gradient of each GradientColor. Linear gradients run from top to bottom;
    /// radial ones from the centre outwards.
    /// </summary>
    public class GradientModelFactory
    {
        /// <summary>
        /// Shared instance. The class keeps no other state, so every caller gets the same results
        /// from it.
        /// </summary>
        public static GradientModelFactory Instance { get; } = new GradientModelFactory();

        /// <summary>
        /// Transparent has no gradient and returns null, so callers fall back to a plain colour.
        /// </summary>
        public GradientModel CreateGradientModel(GradientColor color)
        {
            // Each call allocates a fresh model, so no two callers share a result.
            switch (color)
            {
                case GradientColor.Transparent:
                    return null;
                case GradientColor.SelectionBrush:
                    return Liner(0xFFBEDCFF, 0xFF4F9CF8);
                case GradientColor.WhiteBlueBrush:
                    return Liner(0xFFFFFFFF, 0xFF7FB2E5);
                case GradientColor.DarkRedBrush:
                    return Liner(0xFFB03030, 0xFF600000);
                case GradientColor.LightBlueBrush:
                    return Liner(0xFFE6F2FF, 0xFFA8D0F5);
                case GradientColor.DarkYellowBrush:
                    return Liner(0xFFD0A000, 0xFF806000);
                case GradientColor.BlackBrush:
                    return Liner(0xFF505050, 0xFF000000);
                case GradientColor.GrayBrush:
                    return Liner(0xFFE0E0E0, 0xFFA0A0A0);
                case GradientColor.DarkGrayBrush:
                    return Liner(0xFF707070, 0xFF303030);
                case GradientColor.UnderLineBlueBrush:
                    return UnderLine(0xFFFFFFFF, 0xFF448DCA);
                case GradientColor.UnderLineDarkBlueBrush:
                    return UnderLine(0xFFD8E8F8, 0xFF1E4E8C);
                case GradientColor.RadialRedBrush:
                    return Radial(0xFFFFC0C0, 0xFFFF2020, 0xFF900000);
                case GradientColor.RadialBlueBrush:
                    return Radial(0xFFC0E0FF, 0xFF2060E0, 0xFF002080);
                case GradientColor.RadialYellowBrush:
                    return Radial(0xFFFFFFD0, 0xFFFFD000, 0xFFA08000);
                case GradientColor.RedBrush:
                    return Liner(0xFFFFD0D0, 0xFFF07070);
                case GradientColor.BlueBrush:
                    return Liner(0xFFD0E0FF, 0xFF7090F0);
                case GradientColor.YellowBrush:
                    return Liner(0xFFFFFFC0, 0xFFF0D040);
                case GradientColor.GreenBrush:
                    return Liner(0xFFD0FFD0, 0xFF60D060);
                case GradientColor.YellowToBlueBrush:
                    return Liner(0xFFF0D040, 0xFF7090F0);
                case GradientColor.RedToYellowBrush:
                    return Liner(0xFFF07070, 0xFFF0D040);
                case GradientColor.RedToGreenBrush:
                    return Liner(0xFFF07070, 0xFF60D060);
                case GradientColor.DefaultButtonBrush:
                    return Liner(0xFFFFFFFF, 0xFFC8DEF2);
                case GradientColor.DisabledButtonBrush:
                    return Liner(0xFFE0E0E0, 0xFFB0B0B0);
                case GradientColor.TealBrush:
                    return Liner(0xFFB0F0E8, 0xFF20A090);
                case GradientColor.GreenWhiteYellowBrush:
                    // Liner takes any number of colours through params; here it gets three.
                    return Liner(0xFFC0F0C0, 0xFFFFFFFF, 0xFFFFF0A0);
                default:
                    // Reached by any value outside the listed cases, including an integer cast to
                    // GradientColor.
                    throw new Exception("Invalid GradientColor");
            }
        }

        private static GradientModel Liner(params uint[] colors)
        {
            // Array.ConvertAll keeps the argument order, so the first argument becomes the first
            // colour stop.
            return new GradientModel(ShaderType.Liner, Array.ConvertAll(colors, c => new SKColor(c)));
        }

        private static GradientModel Radial(params uint[] colors)
        {
            return new GradientModel(ShaderType.Radial, Array.ConvertAll(colors, c => new SKColor(c)));
        }

        /// <summary>
        /// The face colour with a band of the line colour along the bottom.
        /// </summary>
        private static GradientModel UnderLine(uint face, uint line)
        {
            // Stops 0 and 0.85 both hold face, and stops 0.85 and 1 both hold line. The repeated
            // 0.85 leaves no blend, so on a 40-unit label the top 34 units are face and the bottom
            // 6 are line.
            return new GradientModel(ShaderType.Liner,
                new[] { new SKColor(face), new SKColor(face), new SKColor(line), new SKColor(line) },
                new[] { 0f, 0.85f, 0.85f, 1f });
        }
    }
}
