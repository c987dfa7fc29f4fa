/*
 * Code-behind for a wizard page whose one action is saving: its click handler casts the
 * DataContext to MainViewModel and calls Save_As.
 */
namespace CASRecolor.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using S3ToolKit.Utils.Logging;
    using CASRecolor.ViewModel;

    /// <summary>
    /// Interaction logic for WizardPage3a.xaml
    /// </summary>
    public partial class WizardPage3a : UserControl
    {
        public WizardPage3a()
        {
            InitializeComponent();
        }

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)DataContext).Save_As();
        }
    }
}
