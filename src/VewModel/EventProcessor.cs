/*
 * Serves as the view model that exposes an event's number, date, type, text and priority as
 * strings for binding. The constructor keeps the passed TableModel and fills the display
 * properties with fixed values. Each setter stores its value and raises PropertyChanged under its
 * own name through CallerMemberName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Manager.Annotations;
using Manager.Model;

namespace Manager.VewModel
{
    public class EventProcessor : INotifyPropertyChanged
    {
        private string _eventNum;
        /// <summary>
        /// Holds the TableModel passed to the constructor.
        /// </summary>
        private TableModel _eventShow;
        private string _dateEvent;
        private string _typeEvent;
        private string _textBlock;
        private string _prioritet;
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string EventNum
        {
            get => _eventNum;
            set
            {
                _eventNum = value;
                OnPropertyChanged();
            }
        }

        public string DateEvent
        {
            get => _dateEvent;
            set
            {
                _dateEvent = value;
                OnPropertyChanged();
            }
        }

        public string TypeEvent
        {
            get => _typeEvent;
            set
            {
                _typeEvent = value;
                OnPropertyChanged();
            }
        }

        public string TextBlock
        {
            get => _textBlock;
            set
            {
                _textBlock = value;
                OnPropertyChanged();
            }
        }

        public string Prioritet
        {
            get => _prioritet;
            set
            {
                _prioritet = value;
                OnPropertyChanged();
            }
        }

        public EventProcessor(TableModel eventShow)
        {
            _eventShow = eventShow;
            // Assigned through the field, so the EventNum setter and its notification are
            // bypassed.
            _eventNum = "333";
            // These setters raise PropertyChanged, but no handler can be attached during
            // construction, so nothing is notified yet.
            DateEvent = "13.03.2018";
            TypeEvent = "Входящий звонок";
            TextBlock =
                "США рассматривают возможность создания космических войск, заявил президент Дональд Трамп, выступая на базе морской пехоты в Сан-Диего.\n«Моя новая национальная стратегия рассматривает космос как такое же поле боя, как суша, воздух или море», — заявил Трамп. «У нас есть Военно-воздушные силы." +
                "Мы создадим Космические силы», — добавил президент США.";
            Prioritet = "Приоритет: высокий";
        }
    }
}
