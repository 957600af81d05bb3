// The launcher, a stand-in of the phone's home screen: starts the app's MainLauncher activity
// and then passes each line of standard input to the screen, printing the screen after each.
using System;
using AndroidStandIn;

namespace Launcher
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var screen = Screen.Start(typeof(App2Win_2.Droid.MainActivity).Assembly);
            Console.WriteLine(screen.Render());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                var answer = screen.Execute(line);
                if (answer != null)
                    Console.WriteLine(answer);
                Console.WriteLine(screen.Render());
            }
            Phone.Quit();
        }
    }
}
