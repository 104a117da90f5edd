/*
 * Lets the user choose which of two SIM slots has priority by clicking one of two image borders
 * supplied by the control template. SelectedSimPriority holds the choice. Clicking a slot selects
 * it, and clicking the slot that is already selected sets the value back to None, so at most one
 * slot is selected. The two image sources and UseSimChipImage are plain dependency properties with
 * no logic here; they exist for the template to bind to.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AdmConfigurator.Models;

namespace AdmConfigurator.Views.Sim
{
    /// <summary>
    /// Both parts are optional. If a template lacks either border, that slot simply cannot be
    /// clicked.
    /// </summary>
    [TemplatePart(Name = "PART_Sim0ImageBorder", Type = typeof(Border))]
    [TemplatePart(Name = "PART_Sim1ImageBorder", Type = typeof(Border))]
    internal class SimPriorityControl : Control
    {
        public SimPriority SelectedSimPriority
        {
            get { return (SimPriority)GetValue(SelectedSimPriorityProperty); }
            set { SetValue(SelectedSimPriorityProperty, value); }
        }

        public BitmapImage Sim0ImageSource
        {
            get { return (BitmapImage)GetValue(Sim0ImageSourceProperty); }
            set { SetValue(Sim0ImageSourceProperty, value); }
        }

        public BitmapImage Sim1ImageSource
        {
            get { return (BitmapImage)GetValue(Sim1ImageSourceProperty); }
            set { SetValue(Sim1ImageSourceProperty, value); }
        }

        public bool UseSimChipImage
        {
            get { return (bool)GetValue(UseSimChipImageProperty); }
            set { SetValue(UseSimChipImageProperty, value); }
        }

        /// <summary>
        /// The default of None means neither slot is chosen until a click or a binding sets one. No
        /// BindsTwoWayByDefault flag is set, so a binding needs Mode=TwoWay to receive click
        /// changes.
        /// </summary>
        public static DependencyProperty SelectedSimPriorityProperty = DependencyProperty.Register("SelectedSimPriority", typeof(SimPriority), typeof(SimPriorityControl), new FrameworkPropertyMetadata(SimPriority.None));
        public static DependencyProperty Sim0ImageSourceProperty = DependencyProperty.Register("Sim0ImageSource", typeof(BitmapImage), typeof(SimPriorityControl), new FrameworkPropertyMetadata(null));
        public static DependencyProperty Sim1ImageSourceProperty = DependencyProperty.Register("Sim1ImageSource", typeof(BitmapImage), typeof(SimPriorityControl), new FrameworkPropertyMetadata(null));
        public static DependencyProperty UseSimChipImageProperty = DependencyProperty.Register("UseSimChipImage", typeof(bool), typeof(SimPriorityControl), new FrameworkPropertyMetadata(false));

        private Border _sim0ImageBorder;
        private Border _sim1ImageBorder;

        /// <summary>
        /// Runs after the template is applied. It finds each named part and attaches its click
        /// handler. A part that is missing, or is not a Border, yields null and is skipped.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _sim0ImageBorder = GetTemplateChild("PART_Sim0ImageBorder") as Border;
            if (_sim0ImageBorder != null)
            {
                _sim0ImageBorder.MouseLeftButtonDown += Sim0ImageBorderOnMouseLeftButtonDown;
            }

            _sim1ImageBorder = GetTemplateChild("PART_Sim1ImageBorder") as Border;
            if (_sim1ImageBorder != null)
            {
                _sim1ImageBorder.MouseLeftButtonDown += Sim1ImageBorderOnMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Toggles the value. With Sim0 selected, a click sets None; with None or Sim1 selected, it
        /// sets Sim0.
        /// </summary>
        private void Sim0ImageBorderOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (SelectedSimPriority == SimPriority.Sim0)
            {
                SelectedSimPriority = SimPriority.None;
            }
            else
            {
                SelectedSimPriority = SimPriority.Sim0;
            }

            // Marking the event handled stops the bubbling MouseLeftButtonDown from reaching
            // ancestor elements.
            mouseButtonEventArgs.Handled = true;
        }

        /// <summary>
        /// Applies the same toggle to slot 1: Sim1 clears to None, and any other value becomes
        /// Sim1.
        /// </summary>
        private void Sim1ImageBorderOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (SelectedSimPriority == SimPriority.Sim1)
            {
                SelectedSimPriority = SimPriority.None;
            }
            else
            {
                SelectedSimPriority = SimPriority.Sim1;
            }

            mouseButtonEventArgs.Handled = true;
        }
    }
}
