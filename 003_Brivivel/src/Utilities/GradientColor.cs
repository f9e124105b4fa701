namespace Brivivel.Utilities
{
    /// <summary>
    /// よく使われる ColorStop の組み合わせを識別するための列挙型です。
    /// </summary>
    public enum GradientColor
    {
        /// <summary>
        /// Names preset ColorStop combinations used for brushes in the game's screens.
        /// </summary>
        Transparent,
        SelectionBrush,
        WhiteBlueBrush,
        DarkRedBrush,
        LightBlueBrush,
        DarkYellowBrush,
        BlackBrush,
        GrayBrush,
        DarkGrayBrush,
        UnderLineBlueBrush,
        UnderLineDarkBlueBrush,
        /// <summary>
        /// The Radial brushes, by name, pair with ShaderType.Radial and the rest with Liner.
        /// </summary>
        RadialRedBrush,
        RadialBlueBrush,
        RadialYellowBrush,
        RedBrush,
        BlueBrush,
        YellowBrush,
        GreenBrush,
        YellowToBlueBrush,
        RedToYellowBrush,
        RedToGreenBrush,
        /// <summary>
        /// Button brushes for the enabled and the disabled state.
        /// </summary>
        DefaultButtonBrush,
        DisabledButtonBrush,
        /// <summary>
        /// Toggle button brushes for the on and the off state.
        /// </summary>
        TealBrush,
        GreenWhiteYellowBrush
    }
}
