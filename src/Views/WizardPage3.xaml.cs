/*
 * Code-behind for a wizard page that passes its button clicks to the MainViewModel held in its
 * DataContext: adding and removing swatches, saving, and editing flags in a modal dialog. The
 * flags dialog shares the page's DataContext, so the view model prepares flag state before the
 * dialog opens, then applies or reverts it depending on how the dialog closed.
 */
namespace CASRecolor.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using S3ToolKit.Utils.Logging;
    using CASRecolor.ViewModel;
    using System.Reflection;

    /// <summary>
    /// Interaction logic for WizardPage3.xaml
    /// </summary>
    public partial class WizardPage3 : UserControl
    {
        public MainViewModel Vm
        {
            get { return (MainViewModel)DataContext; }
        }
        #region Logger
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.ToString());
        #endregion

        public WizardPage3()
        {
            InitializeComponent();
        }
        private void AddSwatch_Click(object sender, RoutedEventArgs e)
        {
            Vm.AddSwatch();
        }

        private void RemoveSwatch_Click(object sender, RoutedEventArgs e)
        {
            Vm.RemoveSwatch();
        }

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            Vm.Save_As();
        }

        private void Flags_Click(object sender, RoutedEventArgs e)
        {
            FlagsWindow fw = new FlagsWindow();
            fw.DataContext = DataContext;

            // SetupFlags runs before ShowDialog so the dialog binds to state prepared from the
            // current new item.
            Vm.SetupFlags(Vm.NewItem);
            bool? result = fw.ShowDialog();
            // A null or false result both revert; only an explicit true applies the changes.
            if (result == null)
            {
                Vm.RevertFlagChanges();
            }
            else if (result.Value)
            {
                Vm.ApplyFlagChanges();
            }
            else
            {
                Vm.RevertFlagChanges();
            }
        }
    }
}
