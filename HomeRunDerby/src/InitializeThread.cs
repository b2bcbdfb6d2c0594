/*
 * Runs a subclass's loading work on a separate thread so the main thread can keep going. Callers
 * can then poll Initialized or block on Join.
 */
using System.Threading;
using Microsoft.Xna.Framework;

namespace HomeRunDerby
{
    // class that manages thread initialization
    // if you need to load Multi-threaded for any reason
    // inherit from this class and fill it on Initialize
    public class InitializeThread
    {
        public Game Game
        {
            get { return game; }
        }

        public bool Initialized
        {
            get { return initialized; }
        }

        int cpuId;
        Thread thread;
        Game game;
        bool initialized;

        public InitializeThread(Game game, int cpu)
        {
            this.game = game;
            cpuId = cpu;
        }

        public void Run()
        {
            // Initialize runs on the new thread; an override that never calls the base version
            // leaves Initialized false.
            thread = new Thread(Initialize);
            thread.Start();
        }

        /// <summary>
        /// Abort and Join do nothing until Run has created the thread.
        /// </summary>
        public void Abort()
        {
            if (thread != null)
                thread.Abort();
        }

        public void Join()
        {
            if (thread != null)
                thread.Join();
        }

        virtual protected void Initialize()
        {
            initialized = true;
        }

        /// <summary>
        /// Pins whichever thread calls it to the core given at construction, so an override of
        /// Initialize should call it from inside that method.
        /// </summary>
        protected void SetCpuCore()
        {
            Thread.CurrentThread.SetProcessorAffinity(new int[] { cpuId });
        }
    }
}
