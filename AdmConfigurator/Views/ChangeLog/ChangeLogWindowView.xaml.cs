/*
 * Code-behind for a Metro window that ties its resize mode to the expander's state. Expanding it
 * allows free resizing; collapsing it allows only minimizing and sets the height back to fit the
 * content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace AdmConfigurator.Views.ChangeLog
{
    /// <summary>
    /// Interaction logic for ChangeLogWindowView.xaml
    /// </summary>
    public partial class ChangeLogWindowView : MetroWindow
    {
        public ChangeLogWindowView()
        {
            InitializeComponent();

            PreviousChangesExpander.Expanded += PreviousChangesExpanderOnExpanded;
            PreviousChangesExpander.Collapsed += PreviousChangesExpanderOnCollapsed;
        }

        private void PreviousChangesExpanderOnExpanded(object sender, RoutedEventArgs routedEventArgs)
        {
            // When the user drags the window to a new size, WPF sets SizeToContent to Manual,
            // which the collapse handler later undoes.
            this.ResizeMode = ResizeMode.CanResize;
        }

        private void PreviousChangesExpanderOnCollapsed(object sender, RoutedEventArgs routedEventArgs)
        {
            this.ResizeMode = ResizeMode.CanMinimize;

            if (this.SizeToContent != SizeToContent.Height)
            {
                // The reset is queued on the dispatcher rather than set at once, so the height is
                // refit after the collapse has been processed.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    this.SizeToContent = SizeToContent.Height;
                }));
            }
        }
    }
}
