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
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Vm.AddSwatch();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Vm.RemoveSwatch();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Vm.Save_As();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            FlagsWindow fw = new FlagsWindow();
            fw.DataContext = DataContext;

            Vm.SetupFlags(Vm.NewItem);
            bool? newValue = fw.ShowDialog();
            if (newValue == null)
            {
                Vm.RevertFlagChanges();
            }
            else if (newValue.Value)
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
