using System;
using System.Threading.Tasks;
using Manager.Model;
using Manager.VewModel;
using Xunit;

namespace Manager.Tests
{
    public class CheckTests
    {
        private readonly DataSource _dataSource = new DataSource();

        [Fact]
        public async Task DriverCheckShowsMatchesByPhoneAndSurname()
        {
            var surname = Db.Unique();
            var phone = Db.Unique("+7");
            var (photo1, photo2) = (Db.Unique(), Db.Unique());
            Photos.Store(photo1, DateTime.Today, "driver", 5, 6);
            Photos.Store(photo2, DateTime.Today, "driver", 7, 8);
            var id = Db.Insert("accreditation_driver", new {surname, name = "Иван", middle_name = "Иванович",
                phone1 = phone, phone2 = "2", identification_document = 2, created_at = DateTime.Today});
            Db.Insert("accreditation_drivers", new {surname = "Другой", name = "Иван", middle_name = "Петрович",
                phone1 = "0", phone2 = phone, photo_file = photo1, creation_date = DateTime.Today});
            Db.Insert("accreditation_drivers", new {surname, name = "Иван", middle_name = "Иванович",
                phone1 = "5", phone2 = "2", photo_file = photo2, creation_date = DateTime.Today});
            var user = Db.Insert("user", new {username = "ivanov", full_name = "ООО Перевозчик"});
            Db.Insert("user_driver", new {driver_id = id, user_id = user});

            var driver = await _dataSource.GetDriver(id);
            CheckDriver check = null;
            Photos.Holding(() => check = new CheckDriver(driver));

            Assert.Equal("Водительское удостоверение", check.DocTypeText);
            Assert.Equal(new[] {"ООО Перевозчик ivanov"}, check.UserList);
            Assert.Equal((2, true, true), (check.FromDbCount, check.ListDb, check.ListEnable));
            Assert.Equal(("Показано 1 из 2", "Другой", phone), (check.ShowInfo, check.DbSurName, check.DbPhone2));
            Assert.Equal((false, true, false, false, false),
                (check.SurnameEqual, check.NameEqual, check.MiddleNameEqual, check.Phone1Equal, check.Phone2Equal));
            await Photos.Until(() => check.DriverFace != null);
            Assert.Equal((5, 6), (check.DriverFace.Width, check.DriverFace.Height));

            Photos.Holding(check.ListToRight);
            Assert.Equal(("Показано 2 из 2", true, false), (check.ShowInfo, check.ToLeftEnbl, check.ToRightEnbl));
            await Photos.Until(() => check.DriverFace != null);
            Assert.Equal((7, 8), (check.DriverFace.Width, check.DriverFace.Height));
            Assert.Equal((true, true, true, false, true),
                (check.SurnameEqual, check.NameEqual, check.MiddleNameEqual, check.Phone1Equal, check.Phone2Equal));
            check.ListToRight();
            Assert.Equal("Показано 2 из 2", check.ShowInfo);

            check.SetPhone1Equal();
            Assert.Equal(("5", true), (check.Phone1, check.Phone1Equal));
            check.ListToLeft();
            Assert.Equal(("Показано 1 из 2", false, true), (check.ShowInfo, check.ToLeftEnbl, check.ToRightEnbl));
            check.SetSurnameEqual();
            check.SetMiddlenameEqual();
            check.SetPhone2Equal();
            Assert.Equal(("Другой", "Петрович", phone), (check.SurName, check.MiddleName, check.Phone2));
            Assert.True(check.SurnameEqual && check.MiddleNameEqual && check.Phone2Equal);
        }

        [Fact]
        public async Task DriverWithoutMatchesHidesTheList()
        {
            var id = Db.Insert("accreditation_driver", new {surname = Db.Unique(), phone1 = Db.Unique(), created_at = DateTime.Today});

            var check = new CheckDriver(await _dataSource.GetDriver(id));

            Assert.Equal((0, false, false, null), (check.FromDbCount, check.ListDb, check.ListEnable, check.ShowInfo));
            Assert.Empty(check.UserList);
        }

        [Fact]
        public async Task TruckCheckShowsThePlateMatchTypesAndUsers()
        {
            var plate = Db.Unique("P");
            Db.Insert("accreditation_truck", new {plate, brand = "КамАЗ", tonnage = 20, trailer_type = 2,
                identification_document = 2, created_at = DateTime.Today});
            var (face, back) = (Db.Unique(), Db.Unique());
            Photos.Store(face, DateTime.Today, "truck", 3, 2);
            Photos.Store(back, DateTime.Today, "truck", 4, 3);
            Db.Insert("accreditation_trucks", new {plate, sts_face = face, sts_back = back, creation_date = DateTime.Today});
            var truck = await _dataSource.GetTruck(plate);
            var user = Db.Insert("user", new {username = "petrov", full_name = "ИП Петров"});
            Db.Insert("user_truck", new {truck_id = truck.Id, user_id = user});

            CheckTruck check = null;
            Photos.Holding(() => check = new CheckTruck(truck));

            Assert.Equal((plate, plate, "КамАЗ", 20), (check.DbPlate, check.Plate, check.Name, check.Tonnage));
            Assert.Equal(("Рефрижератор", "Паспорт ТС"), (check.Trailer, check.DocType));
            Assert.Equal(new[] {"ИП Петров petrov"}, check.UserList);
            await Photos.Until(() => check.StsFace != null && check.StsBack != null);
            Assert.Equal((3, 4), (check.StsFace?.Width, check.StsBack?.Width));
        }

        [Fact]
        public async Task TrailerCheckTakesItsUsersFromUserTrailer()
        {
            var plate = Db.Unique("P");
            var id = Db.Insert("accreditation_trailer", new {plate, tonnage = 12, document_number = "77 01",
                created_at = DateTime.Today});
            var trailerUser = Db.Insert("user", new {username = "sidorov", full_name = "ООО Прицепы"});
            var driverUser = Db.Insert("user", new {username = "other", full_name = "Водитель"});
            Db.Insert("user_trailer", new {trailer_id = id, user_id = trailerUser});
            Db.Insert("user_driver", new {driver_id = id, user_id = driverUser});

            var check = new CheckTrailer(await _dataSource.GetTrailer(plate));

            Assert.Equal(new[] {"ООО Прицепы sidorov"}, check.UserList);
            Assert.Equal((plate, 12, "77 01", "Свидетельство о регистрации ТС"),
                (check.DbPlate, check.DbTonnage, check.DbDocNum, check.DbDoc));
        }
    }
}
