using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Manager.VewModel;

namespace Manager.View
{
    public partial class CheckTruckWindow : Window
    {
        private readonly CheckTruck _check;

        public CheckTruckWindow(CheckTruck check)
        {
            InitializeComponent();
            _check = check;
            DataContext = check;
        }

        private void Confirm_Click(object sender, RoutedEventArgs e) => _check.Confirm();

        private void Delete_Click(object sender, RoutedEventArgs e) => _check.Delete();

        private void Wait_Click(object sender, RoutedEventArgs e) => _check.Wait();

        private void TrailerType_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            _check.NewTrailerType(((ComboBox) sender).SelectedIndex);

        private void DocumentType_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            _check.NewDocumentType(((ComboBox) sender).SelectedIndex);

        private void Window_Closing(object sender, CancelEventArgs e) => e.Cancel = _check.CheckSave();
    }
}
