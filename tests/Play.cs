using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes through the stand-in engine, whose state is static: one test at a time.
static class Play
{
    static Play() => Scenes.Setup();

    public static void Menu()
    {
        Random.InitState(7);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    // Picks the level on the menu and runs a second, until the game scene is built.
    public static GameController Level(int number)
    {
        Menu();
        Click("Level " + number);
        Engine.Run(1);
        return Object.FindObjectOfType<GameController>();
    }

    public static void Click(string name) => All<Button>().First(b => b.name == name).onClick.Invoke();

    public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    // Makes the body physical where it overlaps what is there, and runs a few physics steps.
    public static void Touch(Component thing, float x, float y)
    {
        thing.GetComponent<Rigidbody2D>().isKinematic = false;
        thing.transform.position = new Vector3(x, y, 0);
        Engine.Run(0.05f);
    }
}
