using System.Collections.Generic;
using System.Configuration;
using Manager.Model.SqlTables;
using MySql.Data.MySqlClient;

namespace Manager.Model
{
    /// <summary>
    /// Поиск совпадений в аккредитационной базе
    /// </summary>
    public class AccreditationRepository
    {
        private readonly SqlProcessor _sqlProcessor;

        public AccreditationRepository()
        {
            _sqlProcessor = new SqlProcessor(ConfigurationManager.ConnectionStrings["Manager"].ConnectionString);
        }

        public List<DriverAccreditation> FindDriversByPhone(string phone)
        {
            using (var q = _sqlProcessor.OpenQuery(typeof(DriverAccreditation)))
            {
                q.Or("Phone1 = @p0");
                q.Or("Phone2 = @p0");
                return _sqlProcessor.Select<DriverAccreditation>(q, new MySqlParameter("@p0", phone));
            }
        }

        public List<DriverAccreditation> FindDriversBySurname(string surname)
        {
            using (var q = _sqlProcessor.OpenQuery(typeof(DriverAccreditation)))
            {
                q.And("SurName = @p0");
                return _sqlProcessor.Select<DriverAccreditation>(q, new MySqlParameter("@p0", surname));
            }
        }

        public List<TruckAccreditation> FindTruckByPlate(string plate)
        {
            using (var q = _sqlProcessor.OpenQuery(typeof(TruckAccreditation)))
            {
                q.And("TrackPlate = @p0");
                return _sqlProcessor.Select<TruckAccreditation>(q, new MySqlParameter("@p0", plate));
            }
        }
    }
}
