/*
 * Runs the game as a console program: it sets the prefs file from the first argument, loads the
 * Tutorial scene, then prints the view and answers typed commands until input ends or reads quit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.filePath = args.Length > 0 ? args[0] : "progress.prefs";
        Scenes.Register();
        SceneManager.LoadScene("Tutorial");
        Host.Run(View.ClickTime);
        Console.Write(View.Describe());

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Piped input is echoed after a prompt mark, so the transcript shows each command
            // beside its result.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            string answer = View.Command(line);
            if (answer != null)
            {
                Console.WriteLine(answer);
            }
            Console.Write(View.Describe());
        }
    }
}
