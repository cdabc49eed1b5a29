/*
 * Builds the scene once, then reads commands from standard input until it closes and hands each
 * one to Host, where every command ends in one or more engine frames.
 */
using System;
using System.Globalization;
using System.Linq;

Scene.Build();
Console.WriteLine("Commands: wait S, key escape, tap NAME, swipe X1 X2, card NAME found|lost, show");
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    try
    {
        switch (words.FirstOrDefault())
        {
            case "wait": Host.Wait(Number(1)); break;
            case "key": Host.Key(); break;
            // The rest of the line is joined back together so that names with spaces, such as "Buy
            // pack1", can be tapped.
            case "tap": Host.Tap(string.Join(' ', words.Skip(1))); break;
            case "swipe": Host.Swipe(Number(1), Number(2)); break;
            case "card": Host.Card(words[1], words[2] == "found"); break;
            case "show": Host.Show(); break;
            // A blank line has no first word, so it is skipped.
            case null: break;
            default: Console.WriteLine("Unknown command: " + words[0]); break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        // A missing argument or a number that will not parse ends up here, and the loop reads the
        // next line.
        Console.WriteLine("Usage: wait S, key escape, tap NAME, swipe X1 X2, card NAME found|lost, show");
    }
}
