using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: the engine's part only. Lists the scenes by build index, loads the menu, then runs
/// frames from standard input, one line a step: an optional frame count, then the buttons held
/// and the axes set (Name=value). After each step it prints what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Scenes.Add(Level.Menu);
        Host.Scenes.Add(Level.House);
        Host.Load(Host.Scenes[0]);
        int frame = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int count;
            if (tokens.Length > 0 && int.TryParse(tokens[0], out count)) tokens = tokens.Skip(1).ToArray();
            else count = 1;
            Host.SetInput(tokens);
            Host.Frame(count);
            frame += count;
            Console.WriteLine(Status(frame));
        }
    }

    static string Status(int frame)
    {
        string status = $"frame {frame} scene {Level.Scene}";
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player == null) return $"{status} | text \"{Level.PromptText.text}\"";
        MeshFilter highlight = Object.FindObjectOfType<SelectedObjedDisplay>().GetComponent<MeshFilter>();
        string held = string.Join(", ", Object.FindObjectsOfType<Pickupable>().Where(p => p.transform.parent != null).Select(p => p.name));
        string people = string.Join("; ", Object.FindObjectsOfType<Sentry_Agent>().Select(a => (Component)a)
            .Concat(Object.FindObjectsOfType<PatrollerAI>()).Select(h => $"{h.name} {h.transform.position} \"{Said(h)}\""));
        return $"{status} | player {player.transform.position} | power {Level.PowerSlider.value:F0} | panic {Level.PanicSlider.value:F0}"
            + $" | prompt \"{(Level.PromptText.fadeColor.a > 0 ? Level.PromptText.text : "")}\" | highlight {(highlight.mesh ? highlight.mesh.name : "-")} | hands [{held}] | {people}";
    }

    static string Said(Component human) =>
        Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.transform.parent == human.transform).text;
}
