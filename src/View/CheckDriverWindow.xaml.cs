using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Manager.VewModel;

namespace Manager.View
{
    public partial class CheckDriverWindow : Window
    {
        private readonly CheckDriver _check;

        public CheckDriverWindow(CheckDriver check)
        {
            InitializeComponent();
            _check = check;
            DataContext = check;
        }

        private void Confirm_Click(object sender, RoutedEventArgs e) => _check.Confirm();

        private void Delete_Click(object sender, RoutedEventArgs e) => _check.Delete();

        private void Wait_Click(object sender, RoutedEventArgs e) => _check.Wait();

        private void ToLeft_Click(object sender, RoutedEventArgs e) => _check.ListToLeft();

        private void ToRight_Click(object sender, RoutedEventArgs e) => _check.ListToRight();

        private void SurnameEqual_Click(object sender, RoutedEventArgs e) => _check.SetSurnameEqual();

        private void NameEqual_Click(object sender, RoutedEventArgs e) => _check.SetNameEqual();

        private void MiddleNameEqual_Click(object sender, RoutedEventArgs e) => _check.SetMiddlenameEqual();

        private void Phone1Equal_Click(object sender, RoutedEventArgs e) => _check.SetPhone1Equal();

        private void Phone2Equal_Click(object sender, RoutedEventArgs e) => _check.SetPhone2Equal();

        private void DocumentType_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            _check.NewDocumentType(((ComboBox) sender).SelectedIndex);

        private void Window_Closing(object sender, CancelEventArgs e) => e.Cancel = _check.CheckSave();
    }
}
