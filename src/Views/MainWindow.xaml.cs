/*
 * Drives a wizard whose pages are the items of the Pages control. Back and Next move the selected
 * index, and Next first lets the view model prepare page 2 or page 3. Finish hands off to the view
 * model and closes the window. Button states are recomputed after each move and on every
 * view-model property change.
 */
namespace CASRecolor.Views
{
    using System.Windows;
    using CASRecolor.ViewModel;

    /// <summary>
    /// Interaction logic for MainWindow.xaml: the wizard's pages, Back, Next and Finish
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainViewModel Vm
        {
            get { return (MainViewModel)DataContext; }
        }

        public MainWindow()
        {
            InitializeComponent();
            Vm.PropertyChanged += (sender, e) => UpdateButtons();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Indexed by the selected page: page 0 always allows Next, pages 1 to 3 follow the
            // view model's validity flags, and page 4 never does. Pages must hold at most five
            // items, or this lookup goes out of range.
            bool[] PageValid = { true, Vm.Page1Valid, Vm.Page2Valid, Vm.Page3Valid, false };
            BackButton.IsEnabled = Pages.SelectedIndex > 0;
            NextButton.IsEnabled = PageValid[Pages.SelectedIndex];
            FinishButton.IsEnabled = Pages.SelectedIndex == Pages.Items.Count - 1;
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            Pages.SelectedIndex--;
            UpdateButtons();
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            if (Pages.SelectedIndex == 1)
            {
                Vm.Page2_Enter();
            }
            else if (Pages.SelectedIndex == 2)
            {
                Vm.Page3_Enter();
            }
            Pages.SelectedIndex++;
            UpdateButtons();
        }

        private void Finish_Click(object sender, RoutedEventArgs e)
        {
            Vm.Finish_Wizard();
            Close();
        }
    }
}
