using SkiaSharp;

namespace Brivivel.Utilities
{
    /// <summary>
    /// The colour stops of one gradient. ColorPos null spreads the colours evenly.
    /// </summary>
    public class GradientModel
    {
        public GradientModel(ShaderType shaderType, SKColor[] colors, float[] colorPos = null)
        {
            ShaderType = shaderType;
            Colors = colors;
            ColorPos = colorPos;
        }

        public ShaderType ShaderType { get; }

        public SKColor[] Colors { get; }

        public float[] ColorPos { get; }
    }
}
