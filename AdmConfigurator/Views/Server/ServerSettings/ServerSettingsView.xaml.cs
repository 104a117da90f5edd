/*
 * A WPF user control with no code of its own; its constructor only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace AdmConfigurator.Views.Server.ServerSettings
{
     /// <summary>
     /// Логика взаимодействия для ServerSettingsView.xaml
     /// </summary>
     public partial class ServerSettingsView : UserControl
     {
          public ServerSettingsView()
          {
               // Loads the markup; any code that touches its elements must come after this call.
               InitializeComponent();
          }
     }
}
