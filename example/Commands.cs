/*
 * Turns each typed line into an action on the running game. The first word picks the command and
 * the rest are its arguments. The call, show and hide commands act on a named object and then call
 * Engine.Step, while wait, back and tap go straight to Engine. ParseArg types the optional
 * argument of call, and PrintScreen lists the active texts, active enemies and Engine's labels.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands: what a player's touches, the device's back key and the passing of time
/// would do.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // RemoveEmptyEntries drops the words that repeated or leading spaces would make, so "
        // call  A  B" gives exactly three words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line has no words and does nothing.
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "wait":
                // The seconds are parsed with the invariant culture, so "0.5" reads the same under
                // any device locale.
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "call":
                // The object and the method are both required, and a fourth word becomes the
                // argument, otherwise null. A short line and a false return from SendTo print the
                // same message.
                if (words.Length < 3 || !Engine.SendTo(words[1], words[2], words.Length > 3 ? ParseArg(words[3]) : null))
                    Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : ""));
                Engine.Step();
                break;
            case "show":
            case "hide":
                // Show and hide share this lookup, and the first word alone decides whether the
                // found object is activated or deactivated.
                GameObject target = words.Length > 1 ? Engine.Find(words[1], true) : null;
                if (target == null)
                    Console.WriteLine("no object " + (words.Length > 1 ? words[1] : ""));
                else
                    target.SetActive(words[0] == "show");
                Engine.Step();
                break;
            case "back":
                Engine.PressBack();
                break;
            case "tap":
                Engine.Tap();
                break;
            case "screen":
                PrintScreen();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                // Any unknown first word prints the usage line.
                Console.WriteLine("commands: wait S | call OBJECT METHOD [ARG] | show OBJECT | hide OBJECT | back | tap | screen | quit");
                break;
        }
    }

    private static object ParseArg(string word)
    {
        // The tries run in the order int, float, bool, and anything else stays a string: "3" gives
        // int 3, "3.5" gives float 3.5, "True" gives a bool and "abc" stays "abc". Putting int
        // first keeps whole numbers from being sent as floats.
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
            return i;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
            return f;
        if (bool.TryParse(word, out bool b))
            return b;
        return word;
    }

    private static void PrintScreen()
    {
        Console.WriteLine("[screen] " + Engine.ActiveScene);
        foreach (Text text in Engine.FindAll<Text>().Where(t => t.isActiveAndEnabled))
            Console.WriteLine("  " + text.name + ": " + text.text + (text.transform.position == Vector3.zero ? "" : "   at " + text.transform.position));
        foreach (SkyGameKit.BaseEnemy enemy in Engine.FindAll<SkyGameKit.BaseEnemy>().Where(e => e.isActiveAndEnabled))
            Console.WriteLine("  [enemy] " + enemy.name + " " + enemy.currentHP + "/" + enemy.maxHP + " HP at " + enemy.transform.position);
        foreach (string label in Engine.Labels)
            Console.WriteLine("  [gui] " + label);
    }
}
