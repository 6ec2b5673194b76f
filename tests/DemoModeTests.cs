/*
 * Drives the demo through its timers. A fresh demo does nothing. Once QuitTicks is past, the
 * overlay prints and Check quits. Once FinalTicks is also past, the expiry level reaches 3.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static state (Localization, PlayerPrefs, DemoTimers): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DemoModeTests
{
    [Fact]
    public void FreshDemoRunsThenShowsOverlayQuitsAndExpires()
    {
        int quits = 0;
        Action onQuit = () => quits++;
        Application.quitting += onQuit;
        // GUILayout.Label in the stub writes to standard output, so the overlay is read back from
        // this writer. The finally restores the console and unhooks the quit counter, because both
        // are static and shared with other tests.
        TextWriter console = Console.Out;
        StringWriter screen = new StringWriter();
        Console.SetOut(screen);
        try
        {
            Assert.Equal(0, DemoMode.GetExpiryLevel());
            Assert.True(DemoTimers.QuitTicks > DateTime.Now.Ticks);
            Assert.True(DemoTimers.FinalTicks > DemoTimers.QuitTicks);
            DemoMode.Check();
            DemoMode.DrawOverlay();
            DemoMode.Tick();
            Assert.Equal(0, quits);
            // An empty screen shows that nothing is drawn before the timeout.
            Assert.Equal("", screen.ToString());
            Assert.False(DemoMode.IsExpired());

            DemoTimers.QuitTicks = DateTime.Now.AddMinutes(-1).Ticks;
            DemoMode.DrawOverlay();
            Assert.Contains(Environment.NewLine + " Demo Mode Timeout!" + Environment.NewLine, screen.ToString());
            DemoMode.Check();
            Assert.Equal(1, quits);
            Assert.Throws<Exception>(() => DemoMode.Tick());

            DemoTimers.FinalTicks = DateTime.Now.AddMinutes(-1).Ticks;
            Assert.Equal(3, DemoMode.GetExpiryLevel());
            Assert.True(DemoMode.IsExpired());
        }
        finally
        {
            Console.SetOut(console);
            Application.quitting -= onQuit;
        }
    }
}
