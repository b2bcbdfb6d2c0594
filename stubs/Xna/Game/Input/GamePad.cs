// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.GamePad, the controller stand-in. Controllers are driven by
// commands read line by line from standard input (or GamePad.Commands): a background reader queues the lines and
// the game loop takes one at the start of each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The four controllers. Commands, one line per frame:
    /// <c>a b x y start back up down left right lb rb ls rs lt rt</c> (pressed together, held 6 frames),
    /// <c>wait N</c>, <c>unplug</c>, <c>plug</c>, <c>signin NAME</c>, <c>signout</c>, <c>quit</c>;
    /// a prefix <c>2:</c> (3:, 4:) addresses that controller, default One.
    /// </summary>
    public static class GamePad
    {
        #region Fields
        /// <summary>Frames a pressed button stays down.</summary>
        private const int HoldFrames = 6;

        private static readonly Dictionary<string, Buttons> buttonNames = new Dictionary<string, Buttons>
        {
            { "a", Buttons.A }, { "b", Buttons.B }, { "x", Buttons.X }, { "y", Buttons.Y },
            { "start", Buttons.Start }, { "back", Buttons.Back },
            { "up", Buttons.DPadUp }, { "down", Buttons.DPadDown },
            { "left", Buttons.DPadLeft }, { "right", Buttons.DPadRight },
            { "lb", Buttons.LeftShoulder }, { "rb", Buttons.RightShoulder },
            { "ls", Buttons.LeftStick }, { "rs", Buttons.RightStick },
            { "lt", Buttons.LeftTrigger }, { "rt", Buttons.RightTrigger }
        };

        private static TextReader commands;
        private static CommandQueue queue;
        private static bool[] connected = new bool[4];
        private static Buttons[] held = new Buttons[4];
        private static int[] holdLeft = new int[4];
        private static int waitLeft;
        #endregion

        #region Properties
        /// <summary>
        /// Where the commands are read from when the game runs; Console.In unless set.
        /// </summary>
        public static TextReader Commands
        {
            set { commands = value; }
        }

        /// <summary>
        /// Whether the commands come from a terminal (a person at the keyboard).
        /// </summary>
        internal static bool ReadsTerminal
        {
            get { return commands == null && !Console.IsInputRedirected; }
        }

        /// <summary>
        /// Whether the input has ended and no command or wait is left.
        /// </summary>
        internal static bool InputFinished
        {
            get { return waitLeft == 0 && queue != null && queue.Finished; }
        }
        #endregion

        #region State
        /// <summary>
        /// The state of a controller this frame.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            int index = (int)playerIndex;
            if (!connected[index])
                return new GamePadState();

            Buttons down = held[index];
            GamePadTriggers triggers = new GamePadTriggers(
                (down & Buttons.LeftTrigger) != 0 ? 1.0f : 0.0f,
                (down & Buttons.RightTrigger) != 0 ? 1.0f : 0.0f);
            return new GamePadState(new GamePadThumbSticks(), triggers, down);
        }
        #endregion

        #region Frames
        /// <summary>
        /// Resets the controllers (only One connected) and starts reading the commands.
        /// </summary>
        internal static void StartReading()
        {
            for (int i = 0; i < 4; i++)
            {
                connected[i] = i == 0;
                held[i] = 0;
                holdLeft[i] = 0;
            }
            waitLeft = 0;
            queue = new CommandQueue(commands ?? Console.In, !ReadsTerminal);
        }

        /// <summary>
        /// Starts a frame: releases buttons whose hold is over and carries out one command.
        /// Returns true when the command is quit.
        /// </summary>
        internal static bool BeginFrame()
        {
            for (int i = 0; i < 4; i++)
            {
                if (holdLeft[i] > 0)
                {
                    holdLeft[i]--;
                    if (holdLeft[i] == 0)
                        held[i] = 0;
                }
            }

            if (waitLeft > 0)
            {
                waitLeft--;
                return false;
            }

            string line = queue.Take();
            if (line == null)
                return false;
            return Execute(line.Trim().ToLowerInvariant(), line.Trim());
        }

        /// <summary>
        /// Carries out one command line; returns true for quit.
        /// </summary>
        private static bool Execute(string command, string original)
        {
            int index = 0;
            if (command.Length >= 2 && command[1] == ':' && command[0] >= '1' && command[0] <= '4')
            {
                index = command[0] - '1';
                command = command.Substring(2).Trim();
                original = original.Substring(2).Trim();
            }
            if (command.Length == 0)
                return false;

            string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            PlayerIndex player = (PlayerIndex)index;
            switch (words[0])
            {
                case "quit":
                    return true;
                case "wait":
                    int frames;
                    if (words.Length > 1 && int.TryParse(words[1], out frames) && frames > 0)
                        waitLeft = frames;
                    return false;
                case "unplug":
                    connected[index] = false;
                    held[index] = 0;
                    holdLeft[index] = 0;
                    return false;
                case "plug":
                    connected[index] = true;
                    return false;
                case "signin":
                    connected[index] = true;
                    string name = original.Substring(words[0].Length).Trim();
                    if (name.Length > 0)
                        Profiles.SignIn(player, name);
                    return false;
                case "signout":
                    connected[index] = true;
                    Profiles.SignOut(player);
                    return false;
            }

            Buttons pressed = 0;
            foreach (string word in words)
            {
                Buttons button;
                if (!buttonNames.TryGetValue(word, out button))
                    return false;
                pressed |= button;
            }
            connected[index] = true;
            held[index] = pressed;
            holdLeft[index] = HoldFrames;
            return false;
        }
        #endregion

        #region Command reader
        /// <summary>
        /// Lines read by a background thread. When the commands are scripted (not a terminal) a frame
        /// waits for the next line or the end of the input, so a script runs the same every time.
        /// </summary>
        private class CommandQueue
        {
            private Queue<string> lines = new Queue<string>();
            private bool ended;
            private bool waitForLines;

            public CommandQueue(TextReader reader, bool waitForLines)
            {
                this.waitForLines = waitForLines;
                Thread thread = new Thread(() => Read(reader));
                thread.IsBackground = true;
                thread.Name = "Controller commands";
                thread.Start();
            }

            /// <summary>Whether the input has ended and every line has been taken.</summary>
            public bool Finished
            {
                get
                {
                    lock (lines)
                        return ended && lines.Count == 0;
                }
            }

            /// <summary>The next line, or null when there is none for this frame.</summary>
            public string Take()
            {
                lock (lines)
                {
                    while (waitForLines && lines.Count == 0 && !ended)
                        Monitor.Wait(lines);
                    return lines.Count > 0 ? lines.Dequeue() : null;
                }
            }

            private void Read(TextReader reader)
            {
                string line;
                do
                {
                    try
                    {
                        line = reader.ReadLine();
                    }
                    catch (IOException)
                    {
                        line = null;
                    }
                    lock (lines)
                    {
                        if (line == null)
                            ended = true;
                        else
                            lines.Enqueue(line);
                        Monitor.PulseAll(lines);
                    }
                }
                while (line != null);
            }
        }
        #endregion
    }
}
