using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using Manager.Model.SqlTables;
using MySql.Data.MySqlClient;

namespace Manager.Model
{
    /// <summary>
    /// Источник данных программы: заявки на аккредитацию из базы MySQL через SqlProcessor.
    /// Списков задач, событий, машин, заявок и АТП в базе нет, их отдает MockDataRepository.
    /// </summary>
    public class DataSource : IDataSource
    {
        private readonly SqlProcessor _sqlProcessor;
        private readonly MockDataRepository _mockData;

        public DataSource()
        {
            _sqlProcessor = new SqlProcessor(ConfigurationManager.ConnectionStrings["Manager"].ConnectionString);
            _mockData = new MockDataRepository();
        }

        public List<TableModel> GetTasks()
        {
            return _mockData.GetTasks();
        }

        public List<TableModel> GetEvents()
        {
            return _mockData.GetEvents();
        }

        public List<TableModel> GetTrucks()
        {
            return _mockData.GetTrucks();
        }

        public List<TableModel> GetRequests()
        {
            return _mockData.GetRequests();
        }

        public List<TableModel> GetAtps()
        {
            return _mockData.GetAtps();
        }

        /// <summary>
        /// Водители, автомобили и прицепы, еще не подтвержденные и не удаленные
        /// </summary>
        public Task<List<TableModel>> GetCheck()
        {
            void NotChecked(SqlQuery q)
            {
                q.And("Confirm = @p0");
                q.And("IsDeleted = @p0");
            }

            return Task.Run(() => ToTable(
                Select<AccreditationDriver>(NotChecked, new MySqlParameter("@p0", false)),
                Select<AccreditationTruck>(NotChecked, new MySqlParameter("@p0", false)),
                Select<AccreditationTrailer>(NotChecked, new MySqlParameter("@p0", false))));
        }

        public Task<AccreditationDriver> GetDriver(int driverId)
        {
            return Task.Run(() => Select<AccreditationDriver>(q => q.And("Id = @p0"),
                new MySqlParameter("@p0", driverId)).FirstOrDefault());
        }

        public Task<AccreditationTruck> GetTruck(string plate)
        {
            return Task.Run(() => Select<AccreditationTruck>(q => q.And("Plate = @p0"),
                new MySqlParameter("@p0", plate)).FirstOrDefault());
        }

        public Task<AccreditationTrailer> GetTrailer(string plate)
        {
            return Task.Run(() => Select<AccreditationTrailer>(q => q.And("Plate = @p0"),
                new MySqlParameter("@p0", plate)).FirstOrDefault());
        }

        public List<User> GetUsersForTrucks(List<int> trucksId)
        {
            return GetUsers(Links<UserTruck>("TruckId", trucksId).Select(x => (x.UserId, x.TruckId)));
        }

        public List<User> GetUsersForDrivers(List<int> driversId)
        {
            return GetUsers(Links<UserDriver>("DriverId", driversId).Select(x => (x.UserId, x.DriverId)));
        }

        public List<User> GetUsersForTrailers(List<int> trailersId)
        {
            return GetUsers(Links<UserTrailer>("TrailerId", trailersId).Select(x => (x.UserId, x.TrailerId)));
        }

        public void Update(AccreditationDriver driver)
        {
            _sqlProcessor.Update(driver);
        }

        public void Update(AccreditationTruck truck)
        {
            _sqlProcessor.Update(truck);
        }

        public void Update(AccreditationTrailer trailer)
        {
            _sqlProcessor.Update(trailer);
        }

        /// <summary>
        /// Поиск по тексту среди удаленных или не удаленных записей, подтвержденных и нет
        /// </summary>
        public Task<List<TableModel>> AccSearch(SearchConditions search)
        {
            MySqlParameter[] Parameters() => new[]
            {
                new MySqlParameter("@p0", search.IsDeleted),
                new MySqlParameter("@p1", $"%{search.Text}%")
            };

            void ByPlate(SqlQuery q)
            {
                q.And("IsDeleted = @p0");
                q.And("Plate LIKE @p1");
            }

            return Task.Run(() => ToTable(
                Select<AccreditationDriver>(q =>
                {
                    q.And("IsDeleted = @p0");
                    q.Or("Surname LIKE @p1");
                    q.Or("Name LIKE @p1");
                    q.Or("MiddleName LIKE @p1");
                    q.Or("Phone1 LIKE @p1");
                    q.Or("Phone2 LIKE @p1");
                }, Parameters()),
                Select<AccreditationTruck>(ByPlate, Parameters()),
                Select<AccreditationTrailer>(ByPlate, Parameters())));
        }

        private List<T> Select<T>(Action<SqlQuery> conditions, params MySqlParameter[] parameters)
        {
            using (var q = _sqlProcessor.OpenQuery(typeof(T)))
            {
                conditions(q);
                return _sqlProcessor.Select<T>(q, parameters);
            }
        }

        private List<T> Links<T>(string idProperty, List<int> ids)
        {
            if (ids.Count == 0) return new List<T>();
            return Select<T>(q =>
            {
                for (var i = 0; i < ids.Count; i++)
                    q.Or($"{idProperty} = @p{i}");
            }, ids.Select((id, i) => new MySqlParameter($"@p{i}", id)).ToArray());
        }

        /// <summary>
        /// Каждый пользователь один раз, в Binding - id, с которыми он связан
        /// </summary>
        private List<User> GetUsers(IEnumerable<(int UserId, int BindingId)> links)
        {
            var bindings = links.GroupBy(x => x.UserId)
                .ToDictionary(g => g.Key, g => g.Select(x => x.BindingId).Distinct().ToList());
            var userIds = bindings.Keys.ToList();
            var users = Links<User>("Id", userIds);
            foreach (var user in users)
                user.Binding = bindings[user.Id];
            return users;
        }

        private static List<TableModel> ToTable(List<AccreditationDriver> drivers,
            List<AccreditationTruck> trucks, List<AccreditationTrailer> trailers)
        {
            return drivers
                .Select(x => Row(x.CreateDate, "Водитель", $"{x.Surname} {x.Name} {x.MiddleName}", x.Phone1, x.Id, x.IsWait))
                .Concat(trucks.Select(x => Row(x.CreateDate, "Автомобиль", x.Plate, "", x.Id, x.IsWait)))
                .Concat(trailers.Select(x => Row(x.CreateDate, "Прицеп", x.Plate, "", x.Id, x.IsWait)))
                .ToList();
        }

        private static TableModel Row(DateTime created, string type, string text, string phone, int index, bool isWait)
        {
            return new TableModel
            {
                Column1 = created.ToString("dd.MM.yyyy"),
                Column2 = type,
                Column3 = text,
                Column4 = phone,
                Index = index,
                IsWait = isWait
            };
        }
    }
}
