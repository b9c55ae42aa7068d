using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start program's commands, as a player would.
static class Game
{
    // A new player's start in the garage, or in the driving scene.
    public static void Start(bool driving = false)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Program.Start();
        Do("frames 1");
        if (driving)
        {
            Do("click wtd.StartGame", "frames 1");
        }
    }

    public static string Do(params string[] commands)
    {
        return string.Concat(commands.Select(Program.Run));
    }

    public static T Find<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    public static GameObject Go(string name)
    {
        return GameObject.Find(name);
    }

    public static string Text(string name)
    {
        return Go(name).GetComponent<Text>().text;
    }

    public static float Fill(string name)
    {
        return Go(name).GetComponent<Image>().fillAmount;
    }
}
