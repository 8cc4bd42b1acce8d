using System.Windows;
using Manager.VewModel;

namespace Manager.View
{
    public partial class EventWindow : Window
    {
        public EventWindow(EventProcessor eventProcessor)
        {
            InitializeComponent();
            DataContext = eventProcessor;
        }
    }
}
