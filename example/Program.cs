// The start: a console program standing in for the Unity host. It builds the scenes, loads scene 0 and drives
// frames from commands typed one a line: click NAME, press KEY, release KEY, wait SECONDS, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

if (args.Length > 0)
    UnityEngine.Random.InitState(int.Parse(args[0]));
Scenes.Setup();
SceneManager.LoadScene(0);
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 2);
    var argument = words.Length > 1 ? words[1] : "";
    try
    {
        switch (words[0])
        {
            case "click":
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == argument);
                if (button == null)
                    Console.WriteLine("no active button named " + argument);
                button?.onClick.Invoke();
                break;
            case "press": Engine.Press(Enum.Parse<KeyCode>(argument)); break;
            case "release": Engine.Release(Enum.Parse<KeyCode>(argument)); break;
            case "wait": Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture)); break;
            case "show": Scenes.Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException)
    {
        Console.WriteLine("bad argument: " + line);
    }
}
