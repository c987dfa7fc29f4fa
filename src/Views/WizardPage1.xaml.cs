namespace CASRecolor.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WizardPage1.xaml
    /// </summary>
    public partial class WizardPage1 : UserControl
    {
        public WizardPage1()
        {
            InitializeComponent();
        }
    }
}
