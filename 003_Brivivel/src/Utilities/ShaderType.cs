/*
 * Two shader kinds: Liner is 0, the default, and Radial is 1.
 */
namespace Brivivel.Utilities
{
    public enum ShaderType
    {
        Liner,
        Radial
    }
}
