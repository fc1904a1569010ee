// The start: plays the game's scenes headless and reads the player's commands from standard input.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Every later Console line passes through the collapsing writer.
        Console.SetOut(new CollapsingWriter(Console.Out));
        Shell.StartGame();
        Shell shell = new Shell();
        Console.WriteLine(Shell.HELP);
        string line;
        // Stops before reading once the engine reports a quit request, or when ReadLine returns
        // null at the end of input.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            try
            {
                string output = shell.Run(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
            catch (Exception e)
            {
                // A failing command prints only its message, and the loop reads the next line.
                Console.WriteLine(e.Message);
            }
        }
        // Emits a repeat count still pending for the last line.
        Console.Out.Flush();
    }

    /// <summary>
    /// Prints a line said again and again (a per-frame log) once, with its count, like a collapsed
    /// Unity console.
    /// </summary>
    class CollapsingWriter : TextWriter
    {
        private readonly TextWriter inner;
        private string last;
        /// <summary>
        /// Copies counted after the first one was written; three equal lines write one and leave 2
        /// here, which Flush prints as (x3).
        /// </summary>
        private int repeats;

        public CollapsingWriter(TextWriter inner)
        {
            this.inner = inner;
        }

        public override Encoding Encoding => inner.Encoding;

        public override void WriteLine(string value)
        {
            if (value == last)
            {
                repeats++;
                return;
            }
            // A different line first emits the pending count, so the count sits under the line it
            // belongs to.
            Flush();
            last = value;
            inner.WriteLine(value);
        }

        /// <summary>
        /// Other writes pass straight through without touching the repeat count.
        /// </summary>
        public override void Write(char value)
        {
            inner.Write(value);
        }

        public override void Flush()
        {
            if (repeats > 0)
            {
                inner.WriteLine("  (x" + (repeats + 1) + ")");
            }
            repeats = 0;
            inner.Flush();
        }
    }
}
