/*
 * Contract for code that captures the screen as a byte array.
 */
namespace Brivivel.Services
{
    public interface IScreenShotService
    {
        byte[] GetScreenShotBytes();
    }
}
