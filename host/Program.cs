// The start: does the engine's part for the scripts in src/. It builds the scenes, loads
// "Main Menu" and prints the screen; then each input line is a button's object name, or a
// slider's name and a value, after which 20 s of simulated time pass and the screen is printed.
using System;
using System.Globalization;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        Engine.Load("Main Menu");
        Engine.Run(20);
        Console.Write(Engine.Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line);
            bool done = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)
                ? Engine.Slide(words[0], value)
                : Engine.Press(words[0]);
            if (!done)
            {
                Console.WriteLine("no active, pressable button or slider is named " + line);
                continue;
            }
            Engine.Run(20);
            Console.Write(Engine.Screen());
        }
        return 0;
    }
}
