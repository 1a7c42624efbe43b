// Stand-in for MaterialDesignThemes, which the registry does not serve: only the controls that
// AudioMaker.xaml uses, drawn plainly with WPF's own controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Each kind's value is the code of the character that draws it.
    /// </summary>
    public enum PackIconKind
    {
        Play = 0x25B6,
        Stop = 0x25A0
    }

    public class PackIcon : ContentControl
    {
        private PackIconKind kind;

        public PackIconKind Kind
        {
            get { return kind; }
            set
            {
                kind = value;
                // Shows the kind as one text character, whereas MaterialDesignThemes draws a
                // vector path for it.
                Content = ((char)value).ToString();
            }
        }
    }

    /// <summary>
    /// Shows its content only while IsActive is true.
    /// </summary>
    public class Snackbar : ContentControl
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(Snackbar),
            new PropertyMetadata(false, (d, e) => ((Snackbar)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public Snackbar()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
    }

    /// <summary>
    /// Shows its content beside a button that shows ActionContent and raises ActionClick.
    /// </summary>
    public class SnackbarMessage : ContentControl
    {
        public static readonly DependencyProperty ActionContentProperty = DependencyProperty.Register(
            nameof(ActionContent), typeof(object), typeof(SnackbarMessage));

        public static readonly RoutedEvent ActionClickEvent = EventManager.RegisterRoutedEvent(
            nameof(ActionClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SnackbarMessage));

        static SnackbarMessage()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.SetValue(Panel.BackgroundProperty, SystemColors.InfoBrush);
            var action = new FrameworkElementFactory(typeof(Button));
            action.SetValue(DockPanel.DockProperty, Dock.Right);
            action.SetBinding(ContentProperty, new Binding(nameof(ActionContent)) { RelativeSource = RelativeSource.TemplatedParent });
            panel.AppendChild(action);
            var message = new FrameworkElementFactory(typeof(ContentPresenter));
            message.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            panel.AppendChild(message);
            TemplateProperty.OverrideMetadata(typeof(SnackbarMessage), new FrameworkPropertyMetadata(new ControlTemplate(typeof(SnackbarMessage)) { VisualTree = panel }));
        }

        public SnackbarMessage()
        {
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) => RaiseEvent(new RoutedEventArgs(ActionClickEvent, this))));
        }

        public object ActionContent
        {
            get { return GetValue(ActionContentProperty); }
            set { SetValue(ActionContentProperty, value); }
        }

        public event RoutedEventHandler ActionClick
        {
            add { AddHandler(ActionClickEvent, value); }
            remove { RemoveHandler(ActionClickEvent, value); }
        }
    }
}
