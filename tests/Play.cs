using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the example, driven through the same calls as the typed commands, with what it logs kept.
public sealed class Play : IDisposable
{
    public readonly string Data;
    public readonly Host Host;
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The writers in place when the run starts; Dispose puts them back. Console output is global,
    /// which is also why the assembly runs its tests one at a time.
    /// </summary>
    readonly TextWriter oldOut = System.Console.Out, oldErr = System.Console.Error;

    public Play(string data = null)
    {
        // Each run gets its own new temp folder unless one is passed. Passing a folder back in
        // stands for the next start of the program.
        Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        // Redirected before the host is built, so its start-up output also lands in Log, where
        // tests look for "Exception".
        System.Console.SetOut(log);
        System.Console.SetError(log);
        Host = new Host(Data);
    }

    public string Log { get { return log.ToString(); } }

    public Play Do(params string[] commands)
    {
        foreach (string command in commands) Host.Do(command);
        return this;
    }

    // A new game from the main menu, with the save name typed in.
    public Play NewGame(string name = "test")
    {
        // The second of wait lets the game scene load before anything is read from it.
        return Do("click Canvas/Main/NewGame", "type Canvas/NewGame/Name " + name, "click Canvas/NewGame/Start", "wait 1");
    }

    // Console commands typed between F12 and CLOSE: how a test gets its gold and items.
    public Play Console(params string[] commands)
    {
        Do("key F12");
        foreach (string command in commands) Do("type Canvas/Console/Panel/Input " + command, "click Canvas/Console/Panel/Enter");
        return Do("click Canvas/Console/Panel/Close");
    }

    // Out of any use area, to the NPC, F, and these answers in turn.
    public Play Talk(string npc, params int[] answers)
    {
        Do("goto World/Hunting", "goto World/NPCs/" + npc, "key F", "wait 3");
        foreach (int answer in answers) Do("click Canvas/Dialogue/Panel/Answers/" + answer, "wait 3");
        return this;
    }

    // Builds the item in the slot on the build site, shifted three times so that the next one does not stand in the way.
    public Play Place(string slot, string shift = null)
    {
        Do("key " + slot, "goto World/BuildSite 5", "wait 0.3");
        if (shift != null) Do("key " + shift, "key " + shift, "key " + shift);
        return Do("key Mouse0", "wait 0.3");
    }

    public List<string> Screen() { return Host.Screen(); }
    /// <summary>
    /// The ": " after the path keeps "Slot1" from matching "Slot1/Icon" or "Slot10". Returns null
    /// when the path is not on screen.
    /// </summary>
    public string Shown(string path) { return Screen().FirstOrDefault(l => l.StartsWith(path + ": ")); }
    public GameObject Find(string path) { return Host.Find(path); }
    public T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }
    /// <summary>
    /// The first object of that type in the scene; the tests expect exactly one.
    /// </summary>
    public T One<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public void Dispose()
    {
        System.Console.SetOut(oldOut);
        System.Console.SetError(oldErr);
    }
}
