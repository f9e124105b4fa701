/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
namespace Common
{
    public delegate void NoParameterVoidDelegate();
}
