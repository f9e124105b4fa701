/*
 * Synchronous close callback; omitting the argument passes true as result.
 */
namespace Brivivel.UI.ViewManagement
{
    public delegate void CloseViewDelegate(bool result = true);
}
