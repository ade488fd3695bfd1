/*
 * Starts the game on the stand-in engine: loads "game", steps frames for some seconds of game time
 * (the first argument, 10 by default) and prints the log, then the player's state.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene("game");
        Host.RunFor(args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f);
        GameController gc = GameController.Instance;
        System.Console.WriteLine($"Day {gc.Day}, level {gc.playerLVL}, scores {gc.scores}, health {gc.playerData.healthCurrent:0}, " +
            $"items: {string.Join(", ", InventoryBackpack.Instance.itemsDictionary.Select(i => i.Key + " " + i.Value.count))}");
        return Host.Log.Any(line => line.StartsWith("Error") || line.StartsWith("Exception")) ? 1 : 0;
    }
}
