using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Manager.Model;
using Manager.VewModel;

namespace Manager.View
{
    public partial class MainWindow : Window
    {
        private readonly DataSource _dataSource;

        public MainWindow()
        {
            InitializeComponent();
            _dataSource = new DataSource();
            TasksList.ItemsSource = _dataSource.GetTasks();
            EventsList.ItemsSource = _dataSource.GetEvents();
            TrucksList.ItemsSource = _dataSource.GetTrucks();
            RequestsList.ItemsSource = _dataSource.GetRequests();
            AtpsList.ItemsSource = _dataSource.GetAtps();
            LoadCheck();
        }

        private async void LoadCheck()
        {
            CheckList.ItemsSource = await _dataSource.GetCheck();
        }

        private async void CheckRow_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            var row = (TableModel) ((ListBoxItem) sender).Content;
            Window window;
            switch (row.Column2)
            {
                case "Водитель":
                    window = new CheckDriverWindow(new CheckDriver(await _dataSource.GetDriver(row.Index)));
                    break;
                case "Автомобиль":
                    window = new CheckTruckWindow(new CheckTruck(await _dataSource.GetTruck(row.Column3)));
                    break;
                case "Прицеп":
                    window = new CheckTrailerWindow(new CheckTrailer(await _dataSource.GetTrailer(row.Column3)));
                    break;
                default:
                    return;
            }

            window.Owner = this;
            window.ShowDialog();
            LoadCheck();
        }

        private void EventRow_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            new EventWindow(new EventProcessor((TableModel) ((ListBoxItem) sender).Content)) {Owner = this}.Show();
        }

        private async void Search_Click(object sender, RoutedEventArgs e)
        {
            CheckList.ItemsSource = await _dataSource.AccSearch(new SearchConditions
            {
                Text = SearchText.Text,
                IsDeleted = IsDeletedBox.IsChecked == true
            });
        }
    }
}
