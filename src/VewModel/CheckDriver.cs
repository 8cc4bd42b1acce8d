/*
 * Serves as the view model for checking one submitted driver record against matching accreditation
 * entries. The constructor copies the driver into editable properties and keeps a snapshot for
 * change detection. It also loads document types and the submitting users, then searches
 * accreditation data by the first phone and by surname and shows the first match with its face
 * photo. Each editable/Db property pair recomputes an equality flag on every set, so the view can
 * mark differing fields, and the Set…Equal methods copy a match value across. Confirm, Delete and
 * Wait save the shared driver object, then refresh the snapshot that CheckSave compares against
 * before the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using JetBrains.Annotations;
using Manager.Annotations;
using Manager.Model;
using Manager.Model.SqlTables;

namespace Manager.VewModel
{
    public class CheckDriver : INotifyPropertyChanged
    {
        /// <summary>
        /// The _db name and phone fields hold the values of the accreditation match on screen;
        /// their unprefixed partners hold the editable values from the driver being checked.
        /// </summary>
        private string _dbSurName;
        private string _surName;

        private string _dbName;
        private string _name;

        private string _dbMiddleName;
        private string _dbPhone1;
        private string _phone1;
        private string _dbPhone2;
        private string _phone2;
        /// <summary>
        /// The same object passed to the constructor; WriteNew, Confirm, Delete and Wait change it
        /// in place before handing it to Update.
        /// </summary>
        private AccreditationDriver _driver;
        private string _middleName;
        private string _dbDocNum;
        private string _docNum;
        private readonly IDataSource _dataBase;
        private List<string> _userList;

        private List<string> _documentTypes;
        private string _docTypeText;
        /// <summary>
        /// 1-based document type code written by WriteNew; NewDocumentType turns a zero-based list
        /// index into this code.
        /// </summary>
        private int _currentDocType;


        private bool _isDel;

        public string DbDoc
        {
            get => _dbDoc;
            set
            {
                _dbDoc = value;
                OnPropertyChanged();
            }
        }

        private bool _surnameEqual;
        private bool _nameEqual;
        private bool _middleNameEqual;
        private bool _phone1Equal;
        private bool _phone2Equal;
        private int _fromDbCount;
        private bool _listDb;
        private bool _listEnable;
        /// <summary>
        /// Matches found by phone and by surname with duplicates removed; assigned once in the
        /// constructor and indexed by _listIndex.
        /// </summary>
        private readonly List<DriverAccreditation> _accrDrivers;
        /// <summary>
        /// Starts at 0 and is moved by ListToLeft and ListToRight.
        /// </summary>
        private int _listIndex;
        private bool _toLeftEnbl;
        private bool _toRightEnbl;
        private string _showInfo;


        /// <summary>
        /// Needs at least one match and _listIndex within range. Each Db* setter below also
        /// recomputes its equality flag against the editable value.
        /// </summary>
        private void ShowDb()
        {
            DbSurName = _accrDrivers[_listIndex].SurName;
            DbName = _accrDrivers[_listIndex].Name;
            DbMiddleName = _accrDrivers[_listIndex].MiddleName;
            DbPhone1 = _accrDrivers[_listIndex].Phone1;
            DbPhone2 = _accrDrivers[_listIndex].Phone2;
            // With _listIndex 1 and three matches this reads "Показано 2 из 3".
            ShowInfo = $"Показано {_listIndex + 1} из {_accrDrivers.Count}";
            LoadPhoto();
        }

        /// <summary>
        /// Asks the photo repository for the face photo of the current match, keyed by its photo
        /// file name and creation date.
        /// </summary>
        private void LoadPhoto()
        {
            var ps = new PhotoSaveParam
            {
                Name = _accrDrivers[_listIndex].PhotoFile,
                Date = _accrDrivers[_listIndex].CreationDate,
                Type = "driver",
                Target = PhotoType.Face
            };
            // The returned bitmap is shown at once; the EndLoading handler subscribed in the
            // constructor also sets DriverFace when a face photo finishes loading.
            DriverFace = _photoRepository.LoadPhoto(ps);
        }

        /// <summary>
        /// Created only when the search finds matches, so LoadPhoto is reached only through ShowDb
        /// in that case.
        /// </summary>
        private readonly PhotoRepository _photoRepository;
        private Bitmap _driverFace;

        public string ButtonText
        {
            get => _buttonText;
            set
            {
                _buttonText = value;
                OnPropertyChanged();
            }
        }

        public Bitmap DriverFace
        {
            get => _driverFace;
            set
            {
                _driverFace = value;
                OnPropertyChanged();
            }
        }

        public string ShowInfo
        {
            get => _showInfo;
            set
            {
                _showInfo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Доступность кнопок перемещения списка
        /// </summary>
        public bool ToLeftEnbl
        {
            get => _toLeftEnbl;
            set
            {
                _toLeftEnbl = value;
                OnPropertyChanged();
            }
        }

        public bool ToRightEnbl
        {
            get => _toRightEnbl;
            set
            {
                _toRightEnbl = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Найдены ли источники информации,
        /// для отображения значка и кнопок для них
        /// </summary>
        public bool ListDb
        {
            get => _listDb;
            set
            {
                _listDb = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Блокировка списка (если 1 вариант)
        /// </summary>
        public bool ListEnable
        {
            get => _listEnable;
            set
            {
                _listEnable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Количество найденных данных в источниках
        /// </summary>
        public int FromDbCount
        {
            get => _fromDbCount;
            set
            {
                _fromDbCount = value;
                // Derives the view flags from the count: 0 matches hides the match area, 1 shows
                // it with the list locked, 2 or more also enables the list.
                ListDb = value > 0;
                ListEnable = value > 1;
                OnPropertyChanged();
            }
        }

        public bool Phone2Equal
        {
            get => _phone2Equal;
            set
            {
                _phone2Equal = value;
                OnPropertyChanged();
            }
        }

        public bool Phone1Equal
        {
            get => _phone1Equal;
            set
            {
                _phone1Equal = value;
                OnPropertyChanged();
            }
        }

        public bool MiddleNameEqual
        {
            get => _middleNameEqual;
            set
            {
                _middleNameEqual = value;
                OnPropertyChanged();
            }
        }

        public bool NameEqual
        {
            get => _nameEqual;
            set
            {
                _nameEqual = value;
                OnPropertyChanged();
            }
        }

        public bool SurnameEqual
        {
            get => _surnameEqual;
            set
            {
                _surnameEqual = value;
                OnPropertyChanged();
            }
        }

        public List<string> DocumentTypes
        {
            get => _documentTypes;
            set
            {
                _documentTypes = value;
                OnPropertyChanged();
            }
        }

        public string DocTypeText
        {
            get => _docTypeText;
            set
            {
                _docTypeText = value;
                OnPropertyChanged();
            }
        }

        public List<string> UserList
        {
            get => _userList;
            set
            {
                _userList = value;
                OnPropertyChanged();
            }
        }

        public string DbSurName
        {
            // Null is read back as "", so the view and the equality checks never see null from
            // these getters.
            get => _dbSurName ?? "";
            set
            {
                _dbSurName = value;
                // string.Equals is ordinal and case-sensitive, so "abc" and "ABC" are not equal; a
                // null value gives false even when the other side reads "".
                SurnameEqual = value?.Equals(SurName) ?? false;
                OnPropertyChanged();
            }
        }

        public string SurName
        {
            get => _surName ?? "";
            set
            {
                _surName = value;
                // In the constructor this runs before any match is shown, so the flag first
                // compares against "" and is corrected when ShowDb sets DbSurName.
                SurnameEqual = value?.Equals(DbSurName) ?? false;
                OnPropertyChanged();
            }
        }

        public string DbName
        {
            get => _dbName ?? "";
            set
            {
                _dbName = value;
                NameEqual = value?.Equals(Name) ?? false;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name ?? "";
            set
            {
                _name = value;
                NameEqual = value?.Equals(DbName) ?? false;
                OnPropertyChanged();
            }
        }

        public string DbMiddleName
        {
            get => _dbMiddleName ?? "";
            set
            {
                _dbMiddleName = value;
                MiddleNameEqual = value?.Equals(MiddleName) ?? false;
                OnPropertyChanged();
            }
        }

        public string MiddleName
        {
            get => _middleName ?? "";
            set
            {
                _middleName = value;
                MiddleNameEqual = value?.Equals(DbMiddleName) ?? false;
                OnPropertyChanged();
            }
        }

        public string DbPhone1
        {
            get => _dbPhone1 ?? "";
            set
            {
                _dbPhone1 = value;
                Phone1Equal = value?.Equals(Phone1) ?? false;
                OnPropertyChanged();
            }
        }

        public string Phone1
        {
            get => _phone1 ?? "";
            set
            {
                _phone1 = value;
                Phone1Equal = value?.Equals(DbPhone1) ?? false;
                OnPropertyChanged();
            }
        }

        public string DbPhone2
        {
            get => _dbPhone2 ?? "";
            set
            {
                _dbPhone2 = value;
                Phone2Equal = value?.Equals(Phone2) ?? false;
                OnPropertyChanged();
            }
        }

        public string Phone2
        {
            get => _phone2 ?? "";
            set
            {
                _phone2 = value;
                Phone2Equal = value?.Equals(DbPhone2) ?? false;
                OnPropertyChanged();
            }
        }

        public string DbDocNum
        {
            get => _dbDocNum;
            set
            {
                _dbDocNum = value;
                OnPropertyChanged();
            }
        }

        public string DocNum
        {
            get => _docNum;
            set
            {
                _docNum = value;
                OnPropertyChanged();
            }
        }

        public bool IsDel
        {
            get => _isDel;
            set
            {
                _isDel = value;
                OnPropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Snapshot of the driver as last saved or loaded; CheckSave compares _driver against it to
        /// detect unsaved edits.
        /// </summary>
        private AccreditationDriver _driverInput;
        private string _buttonText;
        private string _dbDoc;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Подтверждает водителя
        /// </summary>
        public void Confirm()
        {
            // Edits must be copied onto _driver before Update, or the saved record would keep the
            // old values.
            WriteNew();
            _driver.Confirm = true;
            _driver.UpdateDate = DateTime.Now;
            // Without matches there is no record to link, so AccrId is left as it was.
            if (_accrDrivers.Count > 0)
            {
                // Links the driver to the match currently on screen, converting its Id to int.
                _driver.AccrId = (int) _accrDrivers[_listIndex].Id;
            }

            _dataBase.Update(_driver);
            MessageBox.Show("Подтверждено", "", MessageBoxButton.OK, MessageBoxImage.Information);
            // Takes a fresh snapshot so that CheckSave treats the confirmed state as saved.
            _driverInput = new AccreditationDriver(_driver);
        }

        /// <summary>
        /// Copies every editable value, plus the selected document type code, onto the driver
        /// object without saving it.
        /// </summary>
        private void WriteNew()
        {
            _driver.DocNumber = DocNum;
            _driver.MiddleName = MiddleName;
            _driver.Name = Name;
            _driver.Surname = SurName;
            _driver.Phone1 = Phone1;
            _driver.Phone2 = Phone2;
            _driver.Document = _currentDocType;
        }

        /// <summary>
        /// Удаляет водителя
        /// </summary>
        public void Delete()
        {
            // Edits on screen are not copied here; if they differ from the record, a later
            // CheckSave will still report them as unsaved.
            _driver.IsDeleted = true;
            _driver.UpdateDate = DateTime.Now;
            _dataBase.Update(_driver);
            MessageBox.Show("Удалено", "", MessageBoxButton.OK, MessageBoxImage.Information);
            _driverInput = new AccreditationDriver(_driver);
        }

        /// <summary>
        /// Установка нового типа документа
        /// </summary>
        /// <param name="index"></param>
        public void NewDocumentType(int index)
        {
            // List index 0 becomes code 1, matching the constructor's lookup of
            // DocumentTypes[Document - 1].
            _currentDocType = index + 1;
        }

        public CheckDriver(AccreditationDriver driver)
        {
            _driver = driver;
            // Copy taken before any edit, used as the baseline for CheckSave.
            _driverInput = new AccreditationDriver(driver);
            SurName = driver.Surname;
            Name = driver.Name;
            MiddleName = driver.MiddleName;
            DbDoc = "";
            Phone1 = driver.Phone1;
            Phone2 = driver.Phone2;
            DocNum = driver.DocNumber;
            _dataBase = new DataSource();

            // The setting must exist; a value such as "A;B;C" yields three entries.
            DocumentTypes = ConfigurationManager.AppSettings["DriverDocumentsTypes"]
                .Split(';')
                .ToList();

            // Document must lie between 1 and the number of types, otherwise the indexer throws;
            // with "A;B;C" and Document 2 the text is "B".
            DocTypeText = DocumentTypes[driver.Document - 1];
            _currentDocType = driver.Document;
            ButtonText = driver.IsWait ? "Отмена ожидания" : "Отложить проверку";
            //компания, вносивщая данные
            var users = _dataBase.GetUsersForDrivers(new List<int> {driver.Id});
            UserList = new List<string>();
            foreach (var user in users)
            {
                UserList.Add(user.FullName + " " + user.UserName);
            }

            //удален ли
            IsDel = driver.IsDeleted;


            //Поиск в аккредитационной таблице
            var ar = new AccreditationRepository();
            // Searches with the phone and surname as submitted, not as later edited; the two
            // result lists are joined and then deduplicated.
            var fromAccr = ar.FindDriversByPhone(driver.Phone1);
            fromAccr.AddRange(ar.FindDriversBySurname(driver.Surname));
            // Distinct relies on DriverAccreditation's equality to drop entries found by both
            // searches.
            _accrDrivers = fromAccr.Distinct()
                .ToList();
            // Goes through the FromDbCount setter so ListDb and ListEnable follow the count.
            FromDbCount = _accrDrivers.Count;
            if (FromDbCount > 0)
            {
                _photoRepository = new PhotoRepository();
                // Subscribed before ShowDb so a face photo that finishes loading later still
                // reaches the view.
                _photoRepository.EndLoading += (bmp, target) =>
                {
                    if (target == PhotoType.Face) DriverFace = bmp;
                };
                ShowDb();
            }

            // The view starts at the first match, so moving left is disabled.
            ToLeftEnbl = false;
            ToRightEnbl = true;
        }

        /// <summary>
        /// Перемещает влево по списку найденных совпадений
        /// </summary>
        public void ListToLeft()
        {
            // Already at the first match; nothing to show.
            if (_listIndex == 0) return;
            _listIndex--;
            // Moving from index 1 to 0 disables the left button; any move left re-enables the
            // right one.
            ToLeftEnbl = _listIndex > 0;
            ToRightEnbl = true;
            ShowDb();
        }

        /// <summary>
        /// Перемещает вправо по списку найденных совпадений
        /// </summary>
        public void ListToRight()
        {
            // Already at the last match; the index is not moved past it.
            if (_listIndex == _accrDrivers.Count - 1) return;
            _listIndex++;
            // With three matches, moving from 0 to 1 keeps the right button enabled and moving
            // from 1 to 2 disables it.
            ToRightEnbl = _listIndex < _accrDrivers.Count - 1;
            ToLeftEnbl = true;
            ShowDb();
        }

        /// <summary>
        /// Отмечает как ожидание или отменяет его
        /// В зависимости от текущего статуса
        /// </summary>
        public void Wait()
        {
            // Toggles the waiting state and saves it without copying on-screen edits first.
            _driver.IsWait = !_driver.IsWait;
            _driver.UpdateDate = DateTime.Now;
            _dataBase.Update(_driver);
            MessageBox.Show(_driver.IsWait
                ? "Водитель добавлен в список отложенных"
                : "Водитель перемещен в общий список на проверку", "", MessageBoxButton.OK,
                MessageBoxImage.Information);
            _driverInput = new AccreditationDriver(_driver);
            // The button text follows the new state so the next click undoes it.
            ButtonText = _driver.IsWait ? "Отмена ожидания" : "Отложить проверку";
        }

        /// <summary>
        /// Устанавливает значения фамилии по данным Db
        /// </summary>
        public void SetSurnameEqual()
        {
            // The SurName setter then compares against DbSurName, so SurnameEqual becomes true.
            SurName = DbSurName;
        }

        /// <summary>
        /// Устанавливает значения имени по данным Db
        /// </summary>
        public void SetNameEqual()
        {
            Name = DbName;
        }

        /// <summary>
        /// Устанавливает значения отчества по данным Db
        /// </summary>
        public void SetMiddlenameEqual()
        {
            MiddleName = DbMiddleName;
        }

        /// <summary>
        /// Устанавливает 1 номер телефона по данным Db
        /// </summary>
        public void SetPhone1Equal()
        {
            Phone1 = DbPhone1;
        }

        /// <summary>
        /// Устанавливает 2 номер телефона по данным Db
        /// </summary>
        public void SetPhone2Equal()
        {
            Phone2 = DbPhone2;
        }


        /// <summary>
        /// Были ли изменения по сравнению с исходными данными
        /// и с тем, что отображаколсь до начала изменений
        /// </summary>
        /// <returns> Отменять закрытие окна </returns>
        public bool CheckSave()
        {
            // Copies the edits onto _driver even if the user then closes, so the in-memory object
            // carries them afterwards.
            WriteNew();
            // The dialog appears only when the driver differs from the snapshot; true means Yes
            // was chosen and closing should be cancelled.
            return !_driverInput.Equals(_driver) &&
                   MessageBox.Show("Имеются не сохраненные изменения.\nОтменить закрытие окна?", "Сохранить?",
                       MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
