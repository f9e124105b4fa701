/*
 * Awaitable close callback; omitting the argument passes true as result.
 */
using System.Threading.Tasks;

namespace Brivivel.UI.ViewManagement
{
    public delegate Task AsyncCloseViewDelegate(bool result = true);
}
