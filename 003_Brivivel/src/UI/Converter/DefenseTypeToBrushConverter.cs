namespace Brivivel.UI.Converter
{
    /// <summary>
    /// The defense type colours under the name the bindings use; PositionToBrushConverter does
    /// the mapping.
    /// </summary>
    public class DefenseTypeToBrushConverter : PositionToBrushConverter
    {
    }
}
