/*
 * Contract for the data access layer. Calls for tasks, events, trucks, requests and ATPs return
 * lists of TableModel directly. GetCheck, AccSearch and the single-record lookups by driver id or
 * plate return Task-wrapped results. User lists are fetched from lists of ids, and each Update
 * overload takes one accreditation record.
 */
using Manager.Model.SqlTables;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Manager.Model
{
    public interface IDataSource
    {
        List<TableModel> GetTasks();
        List<TableModel> GetEvents();
        List<TableModel> GetTrucks();
        List<TableModel> GetRequests();
        List<TableModel> GetAtps();
        Task<List<TableModel>> GetCheck();
      
        Task<AccreditationDriver> GetDriver(int driverId);
        Task<AccreditationTruck> GetTruck(string plate);
        Task<AccreditationTrailer> GetTrailer(string plate);
        List<User> GetUsersForTrucks(List<int> trucksId);
        List<User> GetUsersForDrivers(List<int> driversId);
        List<User> GetUsersForTrailers(List<int> trailersId);
        void Update(AccreditationDriver driver);
        void Update(AccreditationTruck truck);
        void Update(AccreditationTrailer trailer);
        Task<List<TableModel>> AccSearch(SearchConditions search);
    }    
}
