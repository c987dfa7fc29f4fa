// Stand-in for Xceed.Wpf.Toolkit.ColorPicker (Extended WPF Toolkit), which no package registry here serves:
// an editable list of the named colours whose text, a name or #AARRGGBB, sets the two-way SelectedColor.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// The toolkit's ColorPicker derives from Control and shows a colour palette. This stub is
    /// instead an editable ComboBox of the Colors property names, and it parses typed text into
    /// SelectedColor.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        private bool Parsing;

        public ColorPicker()
        {
            IsEditable = true;
            ItemsSource = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static).Select(i => i.Name).ToList();
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChanged));
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Text))
            {
                return;
            }
            try
            {
                Parsing = true;
                SelectedColor = (Color)ColorConverter.ConvertFromString(Text);
            }
            catch (FormatException)
            {
            }
            finally
            {
                Parsing = false;
            }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker Picker = (ColorPicker)d;
            if (!Picker.Parsing && e.NewValue != null)
            {
                Picker.Text = e.NewValue.ToString();
            }
        }
    }
}
