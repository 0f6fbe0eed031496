// Stands in for the Windows Phone 8 platform: the controls of System.Windows.Controls and the toolkit's WrapPanel.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        private UIElement content;

        /// <summary>
        /// Content takes only a UIElement here, where Silverlight's ContentControl takes any
        /// object.
        /// </summary>
        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                content.Parent = this;
            }
        }

        internal override IEnumerable<UIElement> Visuals => content == null ? Enumerable.Empty<UIElement>() : new[] { content };

        internal override void AddChild(UIElement child)
        {
            Content = child;
        }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public Brush Background { get; set; }

        public UIElementCollection Children { get; }

        internal override IEnumerable<UIElement> Visuals => Children;

        internal override void AddChild(UIElement child)
        {
            Children.Add(child);
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Holds its one Child as a ContentControl holds its Content.
    /// </summary>
    public class Border : ContentControl
    {
        public Brush Background { get; set; }

        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }

        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Border derives from ContentControl here, so Child is Content; Silverlight's Border is a
        /// FrameworkElement with only Child.
        /// </summary>
        public UIElement Child
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";

        public double FontSize { get; set; }

        public Brush Foreground { get; set; }

        public TextAlignment TextAlignment { get; set; }
    }

    public class TextChangedEventArgs : EventArgs
    {
    }

    public class TextBox : FrameworkElement
    {
        private string text = "";

        /// <summary>
        /// Raises TextChanged when the text changes, whether typed or set by code.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value)
                {
                    return;
                }
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public bool IsReadOnly { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class Slider : FrameworkElement
    {
        public double Minimum { get; set; }

        public double Maximum { get; set; } = 10;

        /// <summary>
        /// Value is stored as set, not clamped to Minimum and Maximum, and raises no ValueChanged,
        /// unlike Silverlight's Slider.
        /// </summary>
        public double Value { get; set; }
    }
}

namespace Microsoft.Phone.Controls
{
    using System.Windows.Controls;

    public class WrapPanel : Panel
    {
        /// <summary>
        /// Unset, Orientation here is Vertical, while the toolkit's WrapPanel defaults to
        /// Horizontal.
        /// </summary>
        public Orientation Orientation { get; set; }
    }
}
