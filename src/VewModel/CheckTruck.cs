/*
 * Serves as the view model for checking one submitted truck. The constructor loads the editable
 * plate, brand, tonnage, document number, trailer type and document type, and keeps a snapshot for
 * change detection. It then searches accreditation data by plate and, when found, shows the first
 * match's plate and registration photos. Confirm, Delete and Wait save the shared truck object and
 * refresh the snapshot; CheckSave copies the edits onto the truck and asks before closing when it
 * differs from that snapshot. The trailer and document type codes come from NewTrailerType and
 * NewDocumentType, not from the displayed texts.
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
    public class CheckTruck : INotifyPropertyChanged
    {
        private string _dbPlate;
        private string _plate;

        private string _dbName;
        private string _name;

        private int _dbTonnage;
        private int _tonnage;
        private string _dbTrailer;
        private string _trailer;

        private string _dbDoc;
        private int _doc;
        private string _dbDocNum;
        private string _docNum;
        private List<string> _userList;
        /// <summary>
        /// The object passed to the constructor; WriteNew, Confirm, Delete and Wait change it in
        /// place.
        /// </summary>
        private readonly AccreditationTruck _truck;
        private readonly IDataSource _dataSource;
        private int _currentTrailerType;
        private List<string> _trailerTypes;
        private int _currentDocType;
        private List<string> _documentTypes;
        private string _docType;
        private bool _isDel;
        /// <summary>
        /// Matches found by plate; assigned once in the constructor.
        /// </summary>
        private readonly List<TruckAccreditation> _listTruck;
        /// <summary>
        /// Created only when the plate search finds matches, which is also the only case where
        /// LoadPhoto runs.
        /// </summary>
        private readonly PhotoRepository _photoRepository;
        private Bitmap _stsFace;
        private Bitmap _stsBack;
        /// <summary>
        /// Index of the match used by LoadPhoto and Confirm; starts at 0.
        /// </summary>
        private int _listIndex;
        private string _buttonText;
        /// <summary>
        /// Snapshot of the truck as last saved or loaded, compared by CheckSave.
        /// </summary>
        private AccreditationTruck _truckInput;

        /// <summary>
        /// Toggles the waiting state and saves it without copying on-screen edits, then refreshes
        /// the snapshot and the button text.
        /// </summary>
        public void Wait()
        {
            _truck.IsWait = !_truck.IsWait;
            _truck.UpdateDate = DateTime.Now;
            _dataSource.Update(_truck);
            MessageBox.Show(_truck.IsWait
                ? "Водитель добавлен в список отложенных"
                : "Водитель перемещен в общий список на проверку", "", MessageBoxButton.OK,
                MessageBoxImage.Information);
            _truckInput = new AccreditationTruck(_truck);
            ButtonText = _truck.IsWait ? "Отмена ожидания" : "Отложить проверку";
        }

        /// <summary>
        /// Returns true only when the truck differs from the snapshot and the user chooses Yes,
        /// meaning closing should be cancelled.
        /// </summary>
        public bool CheckSave()
        {
            // Copies the edits onto _truck even if the user then closes, so the in-memory object
            // carries them afterwards.
            WriteNew();
            return !_truckInput.Equals(_truck) &&
                   MessageBox.Show("Имеются не сохраненные изменения.\nОтменить закрытие окна?", "Сохранить?",
                       MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public string ButtonText
        {
            get => _buttonText;
            set
            {
                _buttonText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Requests the front and back registration photos of the current match with the same date
        /// and type and different targets.
        /// </summary>
        private void LoadPhoto()
        {
            var ps = new PhotoSaveParam
            {
                Name = _listTruck[_listIndex].StsFace,
                Date = _listTruck[_listIndex].CreationDate,
                Type = "truck",
                Target = PhotoType.StsFace
            };
            // The returned bitmap is shown at once; the EndLoading handler also assigns it if the
            // photo arrives later.
            StsFace = _photoRepository.LoadPhoto(ps);
            ps = new PhotoSaveParam
            {
                Name = _listTruck[_listIndex].StsBack,
                Date = _listTruck[_listIndex].CreationDate,
                Type = "truck",
                Target = PhotoType.StsBack
            };
            StsBack = _photoRepository.LoadPhoto(ps);
        }

        public Bitmap StsBack
        {
            get => _stsBack;
            set
            {
                _stsBack = value;
                OnPropertyChanged();
            }
        }

        public Bitmap StsFace
        {
            get => _stsFace;
            set
            {
                _stsFace = value;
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

        public List<string> DocumentTypes
        {
            get => _documentTypes;
            set
            {
                _documentTypes = value;
                OnPropertyChanged();
            }
        }

        public string DocType
        {
            get => _docType;
            set
            {
                _docType = value;
                OnPropertyChanged();
            }
        }

        public List<string> TrailerTypes
        {
            get => _trailerTypes;
            set
            {
                _trailerTypes = value;
                OnPropertyChanged();
            }
        }

        public string DbPlate
        {
            get => _dbPlate;
            set
            {
                _dbPlate = value;
                OnPropertyChanged();
            }
        }

        public string Plate
        {
            get => _plate;
            set
            {
                _plate = value;
                OnPropertyChanged();
            }
        }

        public string DbName
        {
            get => _dbName;
            set
            {
                _dbName = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        public int DbTonnage
        {
            get => _dbTonnage;
            set
            {
                _dbTonnage = value;
                OnPropertyChanged();
            }
        }

        public int Tonnage
        {
            get => _tonnage;
            set
            {
                _tonnage = value;
                OnPropertyChanged();
            }
        }

        public string DbTrailer
        {
            get => _dbTrailer;
            set
            {
                _dbTrailer = value;
                OnPropertyChanged();
            }
        }

        public string Trailer
        {
            get => _trailer;
            set
            {
                _trailer = value;
                OnPropertyChanged();
            }
        }

        public string DbDoc
        {
            get => _dbDoc;
            set
            {
                _dbDoc = value;
                OnPropertyChanged();
            }
        }

        public int Doc
        {
            get => _doc;
            set
            {
                _doc = value;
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

        public List<string> UserList
        {
            get => _userList;
            set
            {
                _userList = value;
                OnPropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Подтверждение трака
        /// </summary>
        public void Confirm()
        {
            _truck.Confirm = true;
            _truck.UpdateDate = DateTime.Now;
            // Without matches AccrId keeps its previous value.
            if (_listTruck.Count > 0)
            {
                _truck.AccrId = _listTruck[_listIndex].Id;
            }

            // Runs before Update so the edits are saved; it does not touch AccrId, so the order
            // relative to the line above does not matter.
            WriteNew();
            _dataSource.Update(_truck);
            MessageBox.Show("Подтверждено", "", MessageBoxButton.OK, MessageBoxImage.Information);
            // Fresh snapshot so CheckSave treats the confirmed state as saved.
            _truckInput = new AccreditationTruck(_truck);
        }

        /// <summary>
        /// Copies the editable values onto the truck without saving; Name is written as the brand.
        /// </summary>
        private void WriteNew()
        {
            _truck.Brand = Name;
            _truck.DocNumber = DocNum;
            _truck.Document = _currentDocType;
            _truck.Plate = Plate;
            _truck.Tonnage = Tonnage;
            _truck.TrailerType = _currentTrailerType;
        }

        /// <summary>
        /// Удаление трака
        /// </summary>
        public void Delete()
        {
            // Edits are not copied here; if they differ, a later CheckSave still reports them as
            // unsaved.
            _truck.IsDeleted = true;
            _truck.UpdateDate = DateTime.Now;
            _dataSource.Update(_truck);
            MessageBox.Show("Удалено", "", MessageBoxButton.OK, MessageBoxImage.Information);
            _truckInput = new AccreditationTruck(_truck);
        }

        /// <summary>
        /// Установка нового типа трала
        /// </summary>
        /// <param name="index"></param>
        public void NewTrailerType(int index)
        {
            // List index 0 becomes code 1, matching TrailerTypes[TrailerType - 1] in the
            // constructor.
            _currentTrailerType = index + 1;
        }

        /// <summary>
        /// Установка нового типа документа
        /// </summary>
        /// <param name="index"></param>
        public void NewDocumentType(int index)
        {
            // Same zero-based to 1-based mapping as the DocumentTypes lookup in the constructor.
            _currentDocType = index + 1;
        }

        public CheckTruck(AccreditationTruck truck)
        {
            _truck = truck;
            // Copy taken before any edit, used as the CheckSave baseline.
            _truckInput = new AccreditationTruck(truck);
            _dataSource = new DataSource();
            Plate = truck.Plate;
            Name = truck.Brand;
            Tonnage = truck.Tonnage;
            // Set before the DocumentTypes lookup below, which reads it.
            _currentDocType = truck.Document;
            DocNum = truck.DocNumber;
            // The setting must exist; each ';'-separated part becomes one trailer type.
            TrailerTypes = ConfigurationManager
                .AppSettings["TrailerTypes"]
                .Split(';')
                .ToList();
            // TrailerType must lie between 1 and the number of types, otherwise the indexer
            // throws.
            Trailer = TrailerTypes[truck.TrailerType - 1];
            _currentTrailerType = truck.TrailerType;

            DocumentTypes = ConfigurationManager
                .AppSettings["TruckDocumentTypes"]
                .Split(';')
                .ToList();
            // Document must likewise lie between 1 and the number of document types.
            DocType = DocumentTypes[_currentDocType - 1];
            ButtonText = truck.IsWait ? "Отмена ожидания" : "Отложить проверку";
            //компания, вносивщая данные
            var users = _dataSource.GetUsersForTrucks(new List<int> {truck.Id});
            UserList = new List<string>();
            foreach (var user in users)
            {
                UserList.Add(user.FullName + " " + user.UserName);
            }

            //удален ли
            IsDel = truck.IsDeleted;

            var ar = new AccreditationRepository();

            // Searches with the plate as submitted, not as later edited.
            _listTruck = ar.FindTruckByPlate(truck.Plate);

            if (_listTruck.Count > 0)
            {
                //фотки
                _photoRepository = new PhotoRepository();
                // Routes photos that finish loading later to the matching property; other targets
                // are ignored.
                _photoRepository.EndLoading += (bmp, target) =>
                {
                    switch (target)
                    {
                        case PhotoType.StsFace:
                            StsFace = bmp;
                            break;
                        case PhotoType.StsBack:
                            StsBack = bmp;
                            break;
                    }
                };
                // Only the plate of the first match is shown as the reference value.
                DbPlate = _listTruck[0].TrackPlate;
                LoadPhoto();
            }
        }
    }
}
