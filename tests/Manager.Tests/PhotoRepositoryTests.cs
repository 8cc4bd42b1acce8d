/*
 * Checks PhotoRepository's loading of photos from the photo server. LoadPhoto first returns null,
 * and EndLoading is raised later with the fetched bitmap. After that, the same parameters are
 * answered from a cache. Each test awaits EndLoading through a TaskCompletionSource that the
 * constructor wires to the event.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Manager.Model;
using Xunit;

namespace Manager.Tests
{
    public class PhotoRepositoryTests
    {
        private readonly PhotoRepository _repository = new PhotoRepository();
        private readonly TaskCompletionSource<(Bitmap Bitmap, PhotoType Target)> _loaded =
            new TaskCompletionSource<(Bitmap, PhotoType)>();

        public PhotoRepositoryTests()
        {
            _repository.EndLoading += (bmp, target) => _loaded.TrySetResult((bmp, target));
        }

        private async Task<(Bitmap Bitmap, PhotoType Target)> Loaded()
        {
            // WhenAny returns the completion source's task only if EndLoading fired within 10
            // seconds. Otherwise the Delay wins and Assert.Same fails, so Result is read only
            // after completion.
            Assert.Same(_loaded.Task, await Task.WhenAny(_loaded.Task, Task.Delay(10000)));
            return _loaded.Task.Result;
        }

        [Fact]
        public async Task LoadsAStoredPhotoOnceThenAnswersFromTheCache()
        {
            var param = new PhotoSaveParam
            {
                Name = Db.Unique() + ".png", Date = new DateTime(2018, 3, 18), Type = "driver", Target = PhotoType.Licence
            };
            Photos.Store(param.Name, param.Date, param.Type, 3, 4);

            Assert.Null(_repository.LoadPhoto(param));
            var loaded = await Loaded();

            Assert.Equal((3, 4, PhotoType.Licence), (loaded.Bitmap.Width, loaded.Bitmap.Height, loaded.Target));
            Assert.Same(loaded.Bitmap, _repository.LoadPhoto(param));
            // Changing any one of name, type or date must miss the cache and return null again.
            Assert.Null(_repository.LoadPhoto(new PhotoSaveParam {Name = "1" + param.Name, Date = param.Date, Type = "driver"}));
            Assert.Null(_repository.LoadPhoto(new PhotoSaveParam {Name = param.Name, Date = param.Date, Type = "truck"}));
            Assert.Null(_repository.LoadPhoto(new PhotoSaveParam {Name = param.Name, Date = DateTime.Today, Type = "driver"}));

            // Saving under another name leaves the cached bitmap alone, while saving under the
            // same parameters makes LoadPhoto return the new 5×6 bitmap.
            _repository.SavePhoto(new Bitmap(5, 6), new PhotoSaveParam {Name = "1" + param.Name, Date = param.Date, Type = "driver"});
            Assert.Same(loaded.Bitmap, _repository.LoadPhoto(param));
            _repository.SavePhoto(new Bitmap(5, 6), param);
            Assert.Equal(5, _repository.LoadPhoto(param).Width);
        }

        [Fact]
        public async Task PhotoTheServerLacksIsABlank()
        {
            Assert.Null(_repository.LoadPhoto(new PhotoSaveParam {Name = Db.Unique(), Date = DateTime.Today, Type = "driver"}));

            var loaded = await Loaded();

            // A fresh unique name has no photo on the server, so the expected result is a 10×10
            // blank for PhotoType.Face.
            Assert.Equal((10, 10, PhotoType.Face), (loaded.Bitmap.Width, loaded.Bitmap.Height, loaded.Target));
        }
    }
}
