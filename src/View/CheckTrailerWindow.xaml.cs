using System.Windows;
using System.Windows.Controls;
using Manager.VewModel;

namespace Manager.View
{
    public partial class CheckTrailerWindow : Window
    {
        private readonly CheckTrailer _check;

        public CheckTrailerWindow(CheckTrailer check)
        {
            InitializeComponent();
            _check = check;
            DataContext = check;
        }

        private void Confirm_Click(object sender, RoutedEventArgs e) => _check.Confirm();

        private void Delete_Click(object sender, RoutedEventArgs e) => _check.Delete();

        private void DocumentType_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            _check.NewDocumentType(((ComboBox) sender).SelectedIndex);
    }
}
