/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
namespace Dranono.Mobile.Core.Common.Utils
{
    public delegate void CancellableTimerCallback();
}
