/*
 * Exposes one reading of elapsed time in milliseconds.
 */
namespace DorsaLor.TouchGuard
{
    internal interface IMonotonicClock
    {
        long ElapsedMilliseconds { get; }
    }
}
