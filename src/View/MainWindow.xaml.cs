using System.Windows;
using Manager.Model;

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
