/*
 * Fetches a vehicle's track (points, stops and total distance) for a time window from the
 * TrackServer service. Load resolves the input to a device serial, looking up a plate through
 * DeviceServer when the input looks like one. It then works out the window, requests the track,
 * unwraps the reply and deserializes it into TrackInfo with DataContractJsonSerializer. These
 * classes carry no data contract attributes, so the JSON member names must match the property
 * names. Each failure path shows a message box and returns null, so a null result means the user
 * has already been told why.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using ServiceStack;

namespace Manager.Model
{
    public class TrackInfo
    {
        public List<ShortLocation> Locations { get; set; }
        public List<Stopping> Stoppings { get; set; }
        public double Distance { get; set; }
    }

    public class ShortLocation
    {
        public Coordinate Point { get; set; }
        public string DateTime { get; set; }
    }

    public class Coordinate
    {
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }

    public class Stopping
    {
        public Coordinate Position { get; set; }
        public string Begin { get; set; }
        public TimeSpan Time { get; set; }
    }

    public static class TrackRepository
    {
        public static TrackInfo Load(TrackRequest trackRequest)
        {
            try
            {
                var lastDevice = trackRequest.Device;

                // CheckPlate returns the input unchanged unless it looks like a plate. An empty
                // result means the lookup failed.
                var deviceId = CheckPlate(lastDevice);
                if (deviceId.IsNullOrEmpty())
                {
                    MessageBox.Show("Не удалось получить ответ на запрос номера прибора по номеру машины.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }

                lastDevice = deviceId;
                DateTime begin;
                DateTime end;

                if (trackRequest.EndDate == DateTime.MinValue)
                {
                    // With no end date, the window is one day shifted back three hours. For
                    // example, BeginDate 18.03 00:00 gives 17.03 21:00 to 18.03 21:00.
                    begin = trackRequest.BeginDate.AddDays(-1).AddHours(21);
                    end = begin.AddDays(1);
                }
                else
                {
                    // Both ends move back three hours. Equal ends widen to one day, which gives
                    // the same window as the no-end-date case.
                    begin = trackRequest.BeginDate.AddHours(-3);
                    end = trackRequest.EndDate.AddHours(-3);

                    if (end == begin)
                        end = end.AddDays(1);
                }

                //Отправляем запрос на сервер
                var service =
                    new JsonServiceClient(
                        $"{ConfigurationManager.AppSettings["TrackServer"]}?request=abouttrack&serial={lastDevice}&dateBegin={begin.ToString()}&dateEnd={end.ToString()}");
                // The dates are written with DateTime.ToString() in the current culture, so the
                // text sent depends on the machine's settings.
                var result = service.Get<string>("");



                //Десериализуем ответ сервера
                DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(TrackInfo));
                // Removing every backslash and then the first and last characters turns an escaped
                // JSON string reply into a plain JSON object for the serializer.
                result = result.Replace("\\", "");
                result = result.Substring(1, result.Length - 2);
                MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(result));

                //Получаем десериализованный ответ
                var resultTrackInfo = (TrackInfo)deserializer.ReadObject(memoryStream);
                //Проверяем, содержит ли он какой-либо смысловой информации


                if (resultTrackInfo == null || resultTrackInfo.Locations.Count == 0)
                {
                    // A null Locations list throws instead of reaching this point, and the catch
                    // below reports it.
                    MessageBox.Show("Маршрут за этот период не найден", "Не получилось...", MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }

                return resultTrackInfo;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Получена ошибка при попытке найти маршрут за этот период:\n" + ex.Message, "Не получилось...", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        private static string CheckPlate(string lastDevice)
        {
            // Matches text that starts with one non-digit, three digits, two non-digits and two
            // digits, such as "A123BC45". A purely numeric serial does not match and is passed on
            // as it is.
            var plateTest = new Regex("^\\D\\d{3}\\D{2}\\d{2}");

            if (!plateTest.IsMatch(lastDevice)) return lastDevice;
            return GetDeviceId(lastDevice);
        }

        private static string GetDeviceId(string lastDevice)
        {
            try
            {
                var request = WebRequest.Create($"{ConfigurationManager.AppSettings["DeviceServer"]}?~Plate~={lastDevice}&**GetDeviceId**");
                Stream dataStream = request.GetResponse().GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                var line = "";
                var resultStr = new StringBuilder();

                // Joins all reply lines with no separator between them.
                while (line != null)
                {
                    line = reader.ReadLine();
                    if (line != null)
                        resultStr.Append(line);
                }
                dataStream.Close();


                // Pads short results with leading zeros to 8 characters, so "4567" becomes
                // "00004567". Longer strings are left unchanged.
                return resultStr.ToString().PadLeft(8, '0');
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Returns an empty string, which Load treats as a failed lookup.
                return "";
            }
        }
    }

    public class TrackRequest
    {
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Device { get; set; }
    }

}
