// Stand-in for the phone's application service (Microsoft.Phone.Shell.PhoneApplicationService
// on Windows Phone 7), which cannot be had off the phone. It holds the State dictionary and
// raises the life-cycle events that the game subscribes to; the start drives it: Start when
// the program starts, Leave when its window is closed, which stands for leaving the game with
// the phone's Start button. State is kept between runs in a plain text file in the working
// folder, one "key=value" line per entry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        const string StateFile = "PhoneState.txt";

        public static PhoneApplicationService Current { get; } = new PhoneApplicationService();

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();

        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<LaunchingEventArgs> Launching;

        /// <summary>
        /// Reads the State kept from the last run and raises Activated when it holds anything,
        /// else Launching.
        /// </summary>
        public void Start()
        {
            State.Clear();
            if (File.Exists(StateFile))
                foreach (string line in File.ReadAllLines(StateFile))
                {
                    int split = line.IndexOf('=');
                    State[line.Substring(0, split)] = line.Substring(split + 1);
                }
            if (State.Count > 0)
                Activated?.Invoke(this, new ActivatedEventArgs());
            else
                Launching?.Invoke(this, new LaunchingEventArgs());
        }

        /// <summary>
        /// Raises Deactivated, then keeps State for the next start.
        /// </summary>
        public void Leave()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
            File.WriteAllLines(StateFile, State.Select(entry => entry.Key + "=" + entry.Value));
        }
    }

    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class LaunchingEventArgs : EventArgs { }
}
