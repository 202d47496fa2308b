// Stand-in for Telerik UI for WinForms: the shared enums, event arguments and delegates the callers in
// VirtualMailer name. Own code written from those callers.
using System;
using System.ComponentModel;

namespace Telerik.WinControls.Enumerations
{
    /// <summary>The state of a toggle (check box, radio button, toggle button).</summary>
    public enum ToggleState { Off, On, Indeterminate }

    public enum ImageScaling { None, SizeToFit }
}

namespace Telerik.WinControls
{
    public class ScreenTipNeededEventArgs : EventArgs
    {
        public ScreenTipNeededEventArgs(RadItem item) { Item = item; }

        public RadItem Item { get; }
        /// <summary>Milliseconds before the tip shows.</summary>
        public int Delay { get; set; } = 500;
    }

    public delegate void ScreenTipNeededEventHandler(object sender, ScreenTipNeededEventArgs e);
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.Enumerations;

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ToggleState toggleState) { ToggleState = toggleState; }

        public ToggleState ToggleState { get; }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class StateChangingEventArgs : CancelEventArgs
    {
        public StateChangingEventArgs(ToggleState oldValue, ToggleState newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public ToggleState OldValue { get; }
        public ToggleState NewValue { get; }
    }

    public delegate void StateChangingEventHandler(object sender, StateChangingEventArgs args);

    /// <summary>Raised for each list item as it is drawn, so the caller can style it.</summary>
    public class VisualItemFormattingEventArgs : EventArgs
    {
        public VisualItemFormattingEventArgs(RadListVisualItem visualItem) { VisualItem = visualItem; }

        public RadListVisualItem VisualItem { get; }
    }

    public delegate void VisualItemFormattingEventHandler(object sender, VisualItemFormattingEventArgs args);
}

namespace Telerik.WinControls.UI.Data
{
    /// <summary>The new position (index) of a list's current item; -1 when none.</summary>
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int position) { Position = position; }

        public int Position { get; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}
