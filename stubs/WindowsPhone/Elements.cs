// Stands in for the Windows Phone 8 platform: the element tree (System.Windows) and the values it holds.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace System.Windows
{
    public class UIElement
    {
        public double Opacity { get; set; } = 1;

        /// <summary>
        /// The element that holds this one; a tap goes on to it unless handled.
        /// </summary>
        internal UIElement Parent { get; set; }

        /// <summary>
        /// The elements directly inside this one, in the order they show.
        /// </summary>
        internal virtual IEnumerable<UIElement> Visuals => Enumerable.Empty<UIElement>();

        public event EventHandler<GestureEventArgs> Tap;

        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Takes an element written inside this one in markup.
        /// </summary>
        internal virtual void AddChild(UIElement child)
        {
            throw new NotSupportedException(GetType().Name + " holds no element.");
        }

        /// <summary>
        /// This element and every one inside it, each with its depth below this one.
        /// </summary>
        internal IEnumerable<(UIElement Element, int Depth)> Walk(int depth)
        {
            yield return (this, depth);
            foreach (UIElement child in Visuals)
            {
                foreach ((UIElement Element, int Depth) item in child.Walk(depth + 1))
                {
                    yield return item;
                }
            }
        }

        internal void RaiseTap(GestureEventArgs e)
        {
            Tap?.Invoke(this, e);
        }

        internal void RaiseManipulationStarted(ManipulationStartedEventArgs e)
        {
            ManipulationStarted?.Invoke(this, e);
        }

        internal void RaiseManipulationDelta(ManipulationDeltaEventArgs e)
        {
            ManipulationDelta?.Invoke(this, e);
        }

        internal void RaiseManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            ManipulationCompleted?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public Thickness Margin { get; set; }

        public string Name { get; set; }

        public object FindName(string name)
        {
            return Walk(0).Select(item => item.Element).OfType<FrameworkElement>().FirstOrDefault(element => element.Name == name);
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }

        public double Top { get; }

        public double Right { get; }

        public double Bottom { get; }
    }

    public struct CornerRadius
    {
        public CornerRadius(double uniformRadius)
        {
            Radius = uniformRadius;
        }

        public double Radius { get; }
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    public enum TextAlignment
    {
        Left,
        Center
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        OK,
        Cancel
    }

    public static class MessageBox
    {
        /// <summary>
        /// Set by the device, which shows the box and gives the person's answer.
        /// </summary>
        internal static Func<string, string, MessageBoxButton, MessageBoxResult> Answer;

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            if (Answer == null)
            {
                throw new InvalidOperationException("Nobody answers the message box \"" + messageBoxText + "\".");
            }
            return Answer(messageBoxText, caption, button);
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    /// <summary>
    /// The finger's point in the manipulated element's own coordinates.
    /// </summary>
    public abstract class ManipulationEventArgs : EventArgs
    {
        public Point ManipulationOrigin { get; internal set; }
    }

    public class ManipulationStartedEventArgs : ManipulationEventArgs
    {
    }

    public class ManipulationDeltaEventArgs : ManipulationEventArgs
    {
    }

    public class ManipulationCompletedEventArgs : ManipulationEventArgs
    {
    }
}
