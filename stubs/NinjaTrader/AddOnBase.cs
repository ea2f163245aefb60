// Stand-in for NinjaTrader 8's host assemblies: only what the add-ons call, and the host's part in starting them.
namespace NinjaTrader.NinjaScript
{
    using System.Collections.Generic;
    using System.Windows;

    public enum State
    {
        SetDefaults
    }

    /// <summary>
    /// The base of every add-on. The host creates each one, sets its state, and then tells it of
    /// the windows that open and close.
    /// </summary>
    public abstract class AddOnBase
    {
        /// <summary>
        /// The add-ons that have been set up; the Control Center tells each of them when it opens
        /// and closes.
        /// </summary>
        internal static readonly List<AddOnBase> SetUp = new List<AddOnBase>();

        public string Name { get; set; }
        public string Description { get; set; }
        public State State { get; private set; }

        /// <summary>
        /// The host's part: moves the add-on to the state and runs its OnStateChange.
        /// </summary>
        public void SetState(State state)
        {
            State = state;
            OnStateChange();
            if (!SetUp.Contains(this))
                SetUp.Add(this);
        }

        protected virtual void OnStateChange()
        {
        }

        protected internal virtual void OnWindowCreated(Window window)
        {
        }

        protected internal virtual void OnWindowDestroyed(Window window)
        {
        }
    }
}
