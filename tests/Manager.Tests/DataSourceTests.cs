using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Manager.Model;
using Xunit;

namespace Manager.Tests
{
    public class DataSourceTests
    {
        private readonly DataSource _dataSource = new DataSource();

        [Fact]
        public async Task CheckListHoldsUnconfirmedUndeletedSubmissions()
        {
            var surname = Db.Unique();
            var plate = Db.Unique("P");
            var created = new DateTime(2018, 3, 18, 10, 0, 0);
            var driver = Db.Insert("accreditation_driver", new {surname, name = "Иван", middle_name = "Иванович",
                phone1 = "+7(900)000-00-00", created_at = created, wait = true});
            Db.Insert("accreditation_driver", new {surname, name = "Подтвержден", confirm = true, created_at = created});
            Db.Insert("accreditation_driver", new {surname, name = "Удален", status = true, created_at = created});
            var truck = Db.Insert("accreditation_truck", new {plate, created_at = created});
            Db.Insert("accreditation_truck", new {plate, confirm = true, created_at = created});
            var trailer = Db.Insert("accreditation_trailer", new {plate, created_at = created});
            Db.Insert("accreditation_trailer", new {plate, status = true, created_at = created});

            var list = await _dataSource.GetCheck();

            var drivers = list.Where(x => x.Column3.StartsWith(surname)).ToList();
            var row = Assert.Single(drivers);
            Assert.Equal(("18.03.2018", "Водитель", $"{surname} Иван Иванович", "+7(900)000-00-00", driver, true),
                (row.Column1, row.Column2, row.Column3, row.Column4, row.Index, row.IsWait));
            var vehicles = list.Where(x => x.Column3 == plate).ToList();
            Assert.Equal(new[] {("Автомобиль", truck), ("Прицеп", trailer)},
                vehicles.Select(x => (x.Column2, x.Index)));
            Assert.All(vehicles, x => Assert.Equal(("18.03.2018", "", false), (x.Column1, x.Column4, x.IsWait)));
        }

        [Fact]
        public async Task SearchFindsTextInNamesPhonesAndPlatesOfTheAskedStatus()
        {
            var text = Db.Unique();
            var created = DateTime.Today;
            var byMiddleName = Db.Insert("accreditation_driver", new {surname = "А", middle_name = "x" + text, created_at = created});
            var byPhone2 = Db.Insert("accreditation_driver", new {surname = "Б", phone2 = text + "1", confirm = true, created_at = created});
            var deleted = Db.Insert("accreditation_driver", new {surname = text, status = true, created_at = created});
            var truck = Db.Insert("accreditation_truck", new {plate = "A" + text, created_at = created});
            var deletedTrailer = Db.Insert("accreditation_trailer", new {plate = text, status = true, created_at = created});

            var found = await _dataSource.AccSearch(new SearchConditions {Text = text, IsDeleted = false});
            var foundDeleted = await _dataSource.AccSearch(new SearchConditions {Text = text, IsDeleted = true});

            Assert.Equal(new[] {("Водитель", byMiddleName), ("Водитель", byPhone2), ("Автомобиль", truck)},
                found.Select(x => (x.Column2, x.Index)));
            Assert.Equal(new[] {("Водитель", deleted), ("Прицеп", deletedTrailer)},
                foundDeleted.Select(x => (x.Column2, x.Index)));
        }

        [Fact]
        public async Task UpdateSavesAnEditThatGetDriverReadsBack()
        {
            var id = Db.Insert("accreditation_driver", new {surname = Db.Unique(), phone1 = "1", created_at = DateTime.Today});
            var driver = await _dataSource.GetDriver(id);

            driver.Name = "Петр";
            driver.Phone1 = "+7(900)111-22-33";
            driver.Document = 2;
            driver.Confirm = true;
            driver.UpdateDate = new DateTime(2018, 3, 19, 12, 30, 0);
            _dataSource.Update(driver);

            var saved = await _dataSource.GetDriver(id);
            Assert.Equal(driver, saved);
            Assert.Null(await _dataSource.GetDriver(-1));
        }

        [Fact]
        public void UsersComeOnceWithTheIdsTheyAreLinkedTo()
        {
            var first = Db.Insert("user", new {username = Db.Unique()});
            var second = Db.Insert("user", new {username = Db.Unique()});
            const int driverA = 1_000_001, driverB = 1_000_002, other = 1_000_003;
            Db.Insert("user_driver", new {driver_id = driverA, user_id = first});
            Db.Insert("user_driver", new {driver_id = driverB, user_id = first});
            Db.Insert("user_driver", new {driver_id = driverB, user_id = second});
            Db.Insert("user_driver", new {driver_id = other, user_id = second});
            Db.Insert("user_truck", new {truck_id = driverA, user_id = second});

            var users = _dataSource.GetUsersForDrivers(new List<int> {driverA, driverB})
                .Where(x => x.Id == first || x.Id == second).OrderBy(x => x.Id).ToList();

            Assert.Equal(new[] {first, second}, users.Select(x => x.Id));
            Assert.Equal(new[] {driverA, driverB}, users[0].Binding.OrderBy(x => x));
            Assert.Equal(new[] {driverB}, users[1].Binding);
            Assert.Empty(_dataSource.GetUsersForDrivers(new List<int>()));
        }
    }
}
