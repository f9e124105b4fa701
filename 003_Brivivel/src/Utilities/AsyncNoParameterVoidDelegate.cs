/*
 * Awaitable callback that takes no arguments.
 */
using System.Threading.Tasks;

namespace Brivivel.Utilities
{
    public delegate Task AsyncNoParameterVoidDelegate();
}
