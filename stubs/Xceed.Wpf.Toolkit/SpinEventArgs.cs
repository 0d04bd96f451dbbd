// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit): the arguments of the Spinned
// event, raised when an up-down control is stepped by its buttons or the arrow keys.

using System;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>Which way a spin steps the value.</summary>
    public enum SpinDirection
    {
        Increase = 0,
        Decrease = 1,
    }

    /// <summary>Arguments of <see cref="IntegerUpDown.Spinned"/>.</summary>
    public class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(SpinDirection direction)
        {
            Direction = direction;
        }

        /// <summary>Which way the value is about to step.</summary>
        public SpinDirection Direction { get; }
    }
}
