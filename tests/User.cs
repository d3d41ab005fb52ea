using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using Dr.SybeLia;
using Dr.SybeLia.Droid;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A user of the app on the phone stand-in, with the app's storage in a fresh folder.</summary>
static class User
{
    [ModuleInitializer]
    internal static void UseFreshStorage() =>
        Environment.SetEnvironmentVariable("PCLSTORAGE_DIR", Directory.CreateTempSubdirectory("DrSybeLia").FullName);

    public static string DataFile => Path.Combine(Environment.GetEnvironmentVariable("PCLSTORAGE_DIR"), "DrMaxData.dat");

    public static void Launch(bool tutorialDone, bool emailStored)
    {
        DataHolder.Instance.TutorialDone = tutorialDone;
        DataHolder.Instance.eMailStored = emailStored;
        DataHolder.Instance.email = emailStored ? "stored@example.com" : string.Empty;
        Screen.Out = new StringWriter();
        Screen.Launch(typeof(MainActivity).Assembly);
    }

    /// <summary>What the screen shows now, from its last heading on.</summary>
    public static string Sees()
    {
        lock (Screen.Gate)
        {
            string all = Screen.Out.ToString();
            return all.Substring(all.LastIndexOf("== "));
        }
    }

    /// <summary>Carries out a command on the first element the screen shows with that text.</summary>
    public static void Does(string verb, string shown, string text = "")
    {
        Match number = Regex.Match(Sees(), @"(\d+)\. " + Regex.Escape(shown));
        Assert.True(number.Success, shown + " is not on the screen:\n" + Sees());
        Screen.Do(verb + " " + number.Groups[1].Value + " " + text);
    }

    /// <summary>
    /// The text of DrMaxData.dat once it holds that value under that name, or null if it does not
    /// within 5 seconds: the app saves in tasks that nothing awaits.
    /// </summary>
    public static string Stored(string name, JToken value)
    {
        for (var clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < 5000; Thread.Sleep(20))
        {
            try
            {
                string json = File.ReadAllText(DataFile);
                if (JToken.DeepEquals(JObject.Parse(json)[name], value))
                    return json;
            }
            catch (Exception error) when (error is IOException || error is JsonException)
            {
            }
        }
        return null;
    }

    public static void WaitFor<T>()
    {
        var clock = Stopwatch.StartNew();
        while (!(Screen.Current is T) && clock.ElapsedMilliseconds < 10000)
            Thread.Sleep(50);
        Assert.IsType<T>(Screen.Current);
    }
}
