using System;
using System.IO;
using Example;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Starts the example's game in a fresh world with its own saved preferences, and runs its
    /// typed commands; what the game prints is kept. Gold and LevelStats read the preferences once
    /// per process, so tests compare against what they find rather than against a fresh save.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        protected readonly string prefs = Path.GetTempFileName();

        protected GameTest(bool start = true)
        {
            Host.Reset();
            Host.Out = output;
            Host.PrefsPath = prefs;
            Billing.BillingPurchase.paid = false;
            admob.Admob.noFill = false;
            UnityEngine.Advertisements.Advertisement.noFill = false;
            Vungle.adAvailable = false;
            if (start)
                Game.Start();
        }

        /// <summary>Runs the commands and returns what was printed meanwhile.</summary>
        protected string Run(params string[] commands)
        {
            int from = output.GetStringBuilder().Length;
            foreach (var command in commands)
                Game.Command(command);
            return output.ToString().Substring(from);
        }

        protected string Printed
        {
            get { return output.ToString(); }
        }

        public void Dispose()
        {
            Host.Reset();
            Host.Out = Console.Out;
            File.Delete(prefs);
        }
    }
}
