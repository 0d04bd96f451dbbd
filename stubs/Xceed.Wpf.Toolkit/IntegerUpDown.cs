// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit): IntegerUpDown, a text box for a
// nullable int with up and down buttons. It parses its text, keeps Value within Minimum and
// Maximum, and steps by Increment on the buttons and the Up/Down keys, raising Spinned before
// each step and ValueChanged after each change. It has none of the toolkit's other options
// (format strings, mouse-wheel spinning, watermark, read-only mode and so on).

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// An up-down control for a nullable int. Text follows Value; typed text that parses to a
    /// number in range sets Value at once, and on Enter or when focus leaves the text is
    /// committed: an out-of-range number is clamped, empty text clears Value, and anything else
    /// is replaced by the current Value.
    /// </summary>
    [TemplatePart(Name = TextBoxPartName, Type = typeof(TextBox))]
    [TemplatePart(Name = IncreasePartName, Type = typeof(ButtonBase))]
    [TemplatePart(Name = DecreasePartName, Type = typeof(ButtonBase))]
    public class IntegerUpDown : InputBase
    {
        private const string TextBoxPartName = "PART_TextBox";
        private const string IncreasePartName = "PART_IncreaseButton";
        private const string DecreasePartName = "PART_DecreaseButton";

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(int?), typeof(IntegerUpDown),
            new PropertyMetadata(int.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(int?), typeof(IntegerUpDown),
            new PropertyMetadata(int.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            nameof(Increment), typeof(int?), typeof(IntegerUpDown),
            new PropertyMetadata(1));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(IntegerUpDown));

        private TextBox textBox;
        private ButtonBase increaseButton;
        private ButtonBase decreaseButton;

        // True while Text or Value is being set from the other, so the two do not feed back.
        private bool syncing;

        static IntegerUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IntegerUpDown), new FrameworkPropertyMetadata(typeof(IntegerUpDown)));
        }

        /// <summary>The value, or null when the box is empty.</summary>
        public int? Value
        {
            get => (int?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>The smallest value allowed; null means no lower bound.</summary>
        public int? Minimum
        {
            get => (int?)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>The largest value allowed; null means no upper bound.</summary>
        public int? Maximum
        {
            get => (int?)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>The step of one spin.</summary>
        public int? Increment
        {
            get => (int?)GetValue(IncrementProperty);
            set => SetValue(IncrementProperty, value);
        }

        /// <summary>Raised after Value has changed, with the old and new values.</summary>
        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        /// <summary>Raised when a button or arrow key spins the value, before it steps.</summary>
        public event EventHandler<SpinEventArgs> Spinned;

        public override void OnApplyTemplate()
        {
            if (textBox != null)
            {
                textBox.LostKeyboardFocus -= TextBox_LostKeyboardFocus;
            }
            if (increaseButton != null)
            {
                increaseButton.Click -= IncreaseButton_Click;
            }
            if (decreaseButton != null)
            {
                decreaseButton.Click -= DecreaseButton_Click;
            }

            base.OnApplyTemplate();

            textBox = GetTemplateChild(TextBoxPartName) as TextBox;
            increaseButton = GetTemplateChild(IncreasePartName) as ButtonBase;
            decreaseButton = GetTemplateChild(DecreasePartName) as ButtonBase;

            if (textBox != null)
            {
                textBox.LostKeyboardFocus += TextBox_LostKeyboardFocus;
            }
            if (increaseButton != null)
            {
                increaseButton.Click += IncreaseButton_Click;
            }
            if (decreaseButton != null)
            {
                decreaseButton.Click += DecreaseButton_Click;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.Key)
            {
                case Key.Up:
                    Spin(SpinDirection.Increase);
                    e.Handled = true;
                    break;
                case Key.Down:
                    Spin(SpinDirection.Decrease);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    // Left unhandled so the window's own Enter handlers still run.
                    CommitText();
                    break;
            }
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            base.OnTextChanged(oldValue, newValue);
            if (syncing)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(newValue))
            {
                SetValueFromText(null);
            }
            else if (TryParse(newValue, out int parsed) && parsed == Clamp(parsed))
            {
                SetValueFromText(parsed);
            }
        }

        /// <summary>Called after Value has changed; raises ValueChanged.</summary>
        protected virtual void OnValueChanged(int? oldValue, int? newValue)
        {
            if (!syncing)
            {
                syncing = true;
                try
                {
                    Text = Format(newValue);
                }
                finally
                {
                    syncing = false;
                }
            }
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IntegerUpDown)d).OnValueChanged((int?)e.OldValue, (int?)e.NewValue);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var value = (int?)baseValue;
            return value.HasValue ? ((IntegerUpDown)d).Clamp(value.Value) : value;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private void IncreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Spin(SpinDirection.Increase);
        }

        private void DecreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Spin(SpinDirection.Decrease);
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CommitText();
        }

        /// <summary>
        /// Raises Spinned, then steps Value by Increment (an empty box steps from 0), staying
        /// within Minimum and Maximum.
        /// </summary>
        private void Spin(SpinDirection direction)
        {
            CommitText();
            Spinned?.Invoke(this, new SpinEventArgs(direction));

            long step = Increment ?? 1;
            long next = (long)(Value ?? 0) + (direction == SpinDirection.Increase ? step : -step);
            Value = Clamp((int)Math.Clamp(next, int.MinValue, int.MaxValue));
        }

        /// <summary>Turns the typed text into Value and rewrites the text to match it.</summary>
        private void CommitText()
        {
            string text = Text;
            if (string.IsNullOrWhiteSpace(text))
            {
                Value = null;
            }
            else if (TryParse(text, out int parsed))
            {
                Value = parsed;
            }

            string formatted = Format(Value);
            if (Text != formatted)
            {
                syncing = true;
                try
                {
                    Text = formatted;
                }
                finally
                {
                    syncing = false;
                }
            }
        }

        private void SetValueFromText(int? value)
        {
            syncing = true;
            try
            {
                Value = value;
            }
            finally
            {
                syncing = false;
            }
        }

        private int Clamp(int value)
        {
            int min = Minimum ?? int.MinValue;
            int max = Maximum ?? int.MaxValue;
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        private static bool TryParse(string text, out int value)
        {
            return int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }

        private static string Format(int? value)
        {
            return value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
