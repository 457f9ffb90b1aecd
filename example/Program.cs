// The start: plays the host's part for the game scene. Argument: a user-data folder (a new folder is a
// fresh profile). Standard input, one command a line: "tap X Z" presses on the ground at world X Z,
// "press NAME" presses the named UI button, "wait S" runs S seconds. After each command one status
// line shows what the screen would.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Init(args.Length > 0 ? args[0] : System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-profile"));
        Host.LoadScene("Game");
        Host.Frame();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            switch (words[0])
            {
                case "tap":
                    Host.Tap(new Vector3(Number(words[1]), 0, Number(words[2])));
                    break;
                case "press":
                    if (!Host.Press(words[1]))
                        Console.WriteLine("no active button " + words[1]);
                    break;
                case "wait":
                    Host.Run(Number(words[1]));
                    break;
                default:
                    Console.WriteLine("commands: tap X Z | press NAME | wait S");
                    continue;
            }
            Console.WriteLine(Status());
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static string Status()
    {
        Root root = Root.instance;
        string enemies = string.Join(", ", root.Enemies.Select(e => e.fsm.CurrentStateID.ToString()));
        string panel = ResultLosePanel.instance && ResultLosePanel.instance.gameObject.activeInHierarchy ? "lose"
            : TipsPanel.instance && TipsPanel.instance.gameObject.activeInHierarchy ? "tips \"" + TipsPanel.thistips + "\""
            : "none";
        return string.Format(CultureInfo.InvariantCulture,
            "[status] level {0} | hero {1} health {2} | enemies {3}: {4} | gold {5} | tutorial {6} | panel {7}",
            UserData.GetCurrentLevel(), root.ccPlayerTransform.position, root.player?.bloodVolume, root.Enemies.Count,
            enemies, Root.getGoldNum, UserData.GetIsNewHelp(), panel);
    }
}
