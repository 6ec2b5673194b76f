/*
 * Enforces a time limit on a running build, using deadlines stored as DateTime ticks where zero
 * means not yet set: expireTicks here, and QuitTicks and FinalTicks in DemoTimers. GetExpiryLevel
 * and Tick each compare the current time with these deadlines and set any that are still zero.
 * Whichever of them runs first fixes the deadlines that both later read. Check quits the
 * application at level 2, DrawOverlay covers the screen from level 1 on, and Tick quits or throws
 * as its own deadlines pass. Check and DrawOverlay do nothing in the editor; Tick has no such
 * guard.
 */
using System;
using UnityEngine;

internal class DemoMode: object
{
    internal const int TimeoutMinutes = 5;
    
    public DemoMode()
    {
    }
    /// <summary>
    /// Starts at class load time, so the first Tick call always reaches the part that sets
    /// deadlines.
    /// </summary>
    static long nextCheckTicks = System.DateTime.Now.Ticks;
    
    /// <summary>
    /// Tick count after which level 1 begins; zero means not yet set.
    /// </summary>
    static long expireTicks = ((long)(0));
    
    static GUIStyle backgroundStyle = null;
    
    static GUIStyle labelStyle = null;
    
    /// <summary>
    /// True for any level above zero; like every GetExpiryLevel call, it also sets missing
    /// deadlines when the level is 0.
    /// </summary>
    internal static bool IsExpired()
    {
        if ((GetExpiryLevel() > 0))
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Returns 3, 2 or 1 when the final, quit or expire deadline has passed, checked in that order
    /// so the highest passed level wins, and otherwise 0. Only on the 0 path does it push
    /// nextCheckTicks a minute ahead and set still-unset deadlines to now plus 5, 6 and 7 minutes.
    /// Example: a first call at time T sets T+5, T+6 and T+7 minutes, so a call at T+6.5 minutes
    /// returns 2.
    /// </summary>
    internal static int GetExpiryLevel()
    {
        if ((DemoTimers.FinalTicks != ((long)(0))))
        {
            long finalTicks = DemoTimers.FinalTicks;
            System.DateTime finalNow = System.DateTime.Now;
            if ((finalTicks < finalNow.Ticks))
            {
                return 3;
            }
        }
        if ((DemoTimers.QuitTicks != ((long)(0))))
        {
            long quitTicks = DemoTimers.QuitTicks;
            System.DateTime quitNow = System.DateTime.Now;
            if ((quitTicks < quitNow.Ticks))
            {
                return 2;
            }
        }
        if ((expireTicks != ((long)(0))))
        {
            long expire = expireTicks;
            System.DateTime expireNow = System.DateTime.Now;
            if ((expire < expireNow.Ticks))
            {
                return 1;
            }
        }
        System.DateTime nextCheck = System.DateTime.Now;
        nextCheck = nextCheck.AddMinutes(1f);
        nextCheckTicks = nextCheck.Ticks;
        if ((expireTicks == ((long)(0))))
        {
            System.DateTime expireAt = System.DateTime.Now;
            expireAt = expireAt.AddMinutes(5f);
            expireTicks = expireAt.Ticks;
        }
        if ((DemoTimers.QuitTicks == ((long)(0))))
        {
            System.DateTime quitAt = System.DateTime.Now;
            quitAt = quitAt.AddMinutes(6f);
            DemoTimers.QuitTicks = quitAt.Ticks;
        }
        if ((DemoTimers.FinalTicks == ((long)(0))))
        {
            System.DateTime finalAt = System.DateTime.Now;
            finalAt = finalAt.AddMinutes(7f);
            DemoTimers.FinalTicks = finalAt.Ticks;
        }
        return 0;
    }
    
    internal static void Check()
    {
        if (Application.isEditor)
        {
            return;
        }
        // Only level 2 leads to Application.Quit here; the following call evaluates the deadlines
        // again.
        if ((GetExpiryLevel() == 2))
        {
            Application.Quit();
            return;
        }
        GetExpiryLevel();
    }
    
    /// <summary>
    /// Uses GUILayout, so it must run inside OnGUI; levels 1, 2 and 3 all show the same screen.
    /// </summary>
    internal static void DrawOverlay()
    {
        if (Application.isEditor)
        {
            return;
        }
        if ((GetExpiryLevel() >= 1))
        {
            DrawTimeoutScreen();
        }
    }
    
    static void DrawTimeoutScreen()
    {
        // The styles and the 1x1 black texture are built on the first draw and reused after that;
        // the single black pixel is stretched to fill the background.
        if ((((object)(backgroundStyle)) == null))
        {
            backgroundStyle = new GUIStyle();
            Texture2D background = new Texture2D(1, 1);
            Color black = new Color(0, 0, 0);
            background.SetPixel(0, 0, black);
            background.Apply();
            backgroundStyle.normal.background = background;
            labelStyle = new GUIStyle();
            Color white = new Color(1, 1, 1);
            labelStyle.normal.textColor = white;
            labelStyle.fontSize = 60;
        }
        // A vertical group the size of the whole screen; the blank labels above and below the
        // message add rows of padding at the 60-point font size.
        GUILayout.BeginVertical(backgroundStyle, new GUILayoutOption[] {
                    GUILayout.Width(((float)(Screen.width))), 
                    GUILayout.Height(((float)(Screen.height)))});
        GUILayout.Label("", labelStyle, new GUILayoutOption[] {
                    });
        GUILayout.Label("", labelStyle, new GUILayoutOption[] {
                    });
        GUILayout.Label(" Demo Mode Timeout!", labelStyle, new GUILayoutOption[] {
                    });
        GUILayout.Label("", labelStyle, new GUILayoutOption[] {
                    });
        GUILayout.Label("", labelStyle, new GUILayoutOption[] {
                    });
        GUILayout.EndVertical();
    }
    
    /// <summary>
    /// Uses its own deadlines of 10 and 15 minutes, but sets them only while they are still zero,
    /// so values already set by GetExpiryLevel are kept. Once expireTicks passes it calls
    /// Application.Quit. Once QuitTicks passes, every call throws before the once-per-minute check
    /// is reached.
    /// </summary>
    internal static void Tick()
    {
        if ((expireTicks != ((long)(0))))
        {
            long expire = expireTicks;
            System.DateTime expireNow = System.DateTime.Now;
            if ((expire < expireNow.Ticks))
            {
                Application.Quit();
            }
        }
        if ((DemoTimers.QuitTicks != ((long)(0))))
        {
            long quitTicks = DemoTimers.QuitTicks;
            System.DateTime quitNow = System.DateTime.Now;
            if ((quitTicks < quitNow.Ticks))
            {
                throw new System.Exception();
            }
        }
        // The deadline setting below runs at most once per minute; earlier calls return here.
        long nextCheckAt = nextCheckTicks;
        System.DateTime checkNow = System.DateTime.Now;
        if ((nextCheckAt > checkNow.Ticks))
        {
            return;
        }
        System.DateTime nextCheck = System.DateTime.Now;
        nextCheck = nextCheck.AddMinutes(1f);
        nextCheckTicks = nextCheck.Ticks;
        if ((expireTicks == ((long)(0))))
        {
            System.DateTime expireAt = System.DateTime.Now;
            expireAt = expireAt.AddMinutes(10f);
            expireTicks = expireAt.Ticks;
        }
        if ((DemoTimers.QuitTicks == ((long)(0))))
        {
            System.DateTime quitAt = System.DateTime.Now;
            quitAt = quitAt.AddMinutes(15f);
            DemoTimers.QuitTicks = quitAt.Ticks;
        }
    }
}
