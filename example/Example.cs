using System;
using System.Threading;
using UnityEngine;

// The host's part, as Unity does it for a game: pick the language, show the text,
// then each frame call Update (DemoMode.Check) and OnGUI (DemoMode.DrawOverlay) until the player quits.
internal class Example: object
{
    
    static bool quitting = false;
    
    internal static void Main(string[] args)
    {
        Application.quitting += new Action(OnQuitting);
        Console.WriteLine(("Language: " + Localization.GetLanguage()));
        PrintGreeting();
        if ((args.Length > 0))
        {
            // The listener is added before SetLanguage so the greeting prints again in the chosen
            // language; with no argument it prints once.
            Localization.AddListener(new Action(PrintGreeting));
            Localization.SetLanguage(args[0]);
        }
        while (!quitting)
        {
            DemoMode.Check();
            DemoMode.DrawOverlay();
            // One frame per second; Application.quitting ends the loop.
            Thread.Sleep(1000);
        }
    }
    
    static void PrintGreeting()
    {
        Console.WriteLine(Localization.GetText("greeting"));
    }
    
    static void OnQuitting()
    {
        quitting = true;
    }
}
