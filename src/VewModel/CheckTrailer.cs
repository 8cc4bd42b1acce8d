/*
 * Serves as the view model for checking one submitted trailer. The constructor fills both the Db*
 * and editable plate, tonnage and document number from the same trailer, resolves the document
 * type name from configuration and lists the users linked to the trailer. Confirm copies the
 * edited plate, tonnage, document number and selected document type back onto the shared trailer
 * object and saves it; Delete only marks it deleted. NewDocumentType must be called when the
 * selection changes, since Confirm reads the type from that stored code rather than from
 * DocTypeText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using JetBrains.Annotations;
using Manager.Annotations;
using Manager.Model;
using Manager.Model.SqlTables;

namespace Manager.VewModel
{
    public class CheckTrailer : INotifyPropertyChanged
    {
        private string _dbPlate;
        private string _plate;
        private int _dbTonnage;
        private int _tonnage;

        private string _dbDoc;
        private int _doc;
        private string _dbDocNum;
        private string _docNum;
        private List<string> _userList;

        /// <summary>
        /// The object passed to the constructor; Confirm and Delete change it in place before
        /// saving it.
        /// </summary>
        private readonly AccreditationTrailer _trailer;
        private readonly IDataSource _dataSource;
        private List<string> _docTypes;
        private string _docTypeText;
        /// <summary>
        /// 1-based document type code that Confirm writes to the trailer.
        /// </summary>
        private int _currentDocType;
        private bool _isDel;

        public CheckTrailer(AccreditationTrailer trailer)
        {
            _trailer = trailer;
            _dataSource = new DataSource();
            // Db and editable values start from the same source, so they are equal until the user
            // edits.
            DbPlate = trailer.Plate;
            Plate = trailer.Plate;
            DbTonnage = trailer.Tonnage;
            Tonnage = trailer.Tonnage;
            DbDocNum = trailer.DocNumber;
            DocNum = trailer.DocNumber;
            // The setting must exist; each ';'-separated part becomes one document type.
            DocTypes = ConfigurationManager
                .AppSettings["TrailerDocumentsTypes"]
                .Split(';')
                .ToList();
            // Document must lie between 1 and the number of types, otherwise the indexer throws.
            DocTypeText = DocTypes[trailer.Document - 1];
            _currentDocType = trailer.Document;
            // Keeps the resolved type name as the reference value next to the editable selection.
            DbDoc = DocTypeText;

            // Each linked user is listed as full name followed by user name.
            var users = _dataSource.GetUsersForTrailers(new List<int> {trailer.Id});
            UserList = new List<string>();
            foreach (var user in users)
            {
                UserList.Add(user.FullName + " " + user.UserName);
            }

            IsDel = trailer.IsDeleted;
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

        public List<string> DocTypes
        {
            get => _docTypes;
            set
            {
                _docTypes = value;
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
        /// Подтверждение трала
        /// </summary>
        public void Confirm()
        {
            // Every edited value is copied onto the trailer here, right before the single Update
            // call.
            _trailer.Confirm = true;
            _trailer.UpdateDate = DateTime.Now;
            _trailer.Document = _currentDocType;
            _trailer.DocNumber = DocNum;
            _trailer.Plate = Plate;
            _trailer.Tonnage = Tonnage;
            _dataSource.Update(_trailer);
            MessageBox.Show("Подтверждено", "", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Удаление трала
        /// </summary>
        public void Delete()
        {
            // On-screen edits are not copied; only the deleted mark and update time are saved.
            _trailer.IsDeleted = true;
            _trailer.UpdateDate = DateTime.Now;
            _dataSource.Update(_trailer);
            MessageBox.Show("Удалено", "", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Установка нового типа документа
        /// </summary>
        /// <param name="selectedIndex"></param>
        public void NewDocumentType(int selectedIndex)
        {
            // List index 0 becomes code 1, the same mapping as DocTypes[Document - 1] in the
            // constructor.
            _currentDocType = selectedIndex + 1;
        }
    }
}
