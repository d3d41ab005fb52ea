// Plain stand-in for a phone with the app installed: launches its main activity, shows the screen
// as text and reads what the user does, one command a line, from the keyboard or a piped file.
using System;
using System.Reflection;
using Phone;

Screen.Launch(Assembly.Load("DrSybeLiaDroid"));
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit"; )
{
    try
    {
        Screen.Do(line);
    }
    catch (Exception error)
    {
        Console.WriteLine("error: " + (error.InnerException ?? error).Message);
    }
}
Screen.Do("sleep");
