namespace CASRecolor.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WizardPage2.xaml
    /// </summary>
    public partial class WizardPage2 : UserControl
    {
        public WizardPage2()
        {
            InitializeComponent();
        }
    }
}
