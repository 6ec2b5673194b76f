/*
 * Holds two deadline tick counts shared with DemoMode, where zero means unset.
 */
using UnityEngine;

internal class DemoTimers: object
{
    
    internal static long QuitTicks;
    
    internal static long FinalTicks;
    
    public DemoTimers()
    {
    }
    static DemoTimers() {}
}
