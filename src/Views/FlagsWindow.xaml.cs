namespace CASRecolor.Views
{
    using System.Windows;
    using CASRecolor.ViewModel;

    /// <summary>
    /// Interaction logic for FlagsWindow.xaml: edits the view model's Flags; OK keeps them, Cancel drops them
    /// </summary>
    public partial class FlagsWindow : Window
    {
        public MainViewModel Vm
        {
            get { return (MainViewModel)DataContext; }
        }

        public FlagsWindow()
        {
            InitializeComponent();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            Vm.AddFlag();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            Vm.DelFlag();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
