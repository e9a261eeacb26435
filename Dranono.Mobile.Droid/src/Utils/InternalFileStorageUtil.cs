/*
 * Persists objects as JSON text files in the app's Personal folder and reads them back with
 * Newtonsoft.Json. Every public method resolves the bare file name against that folder through
 * GetFullFilePath, so callers pass names rather than paths. The synchronous reader lets I/O and
 * deserialization errors propagate, while the asynchronous reader logs them and returns the type's
 * default value.
 */
using NLog;
using Dranono.Mobile.Shared;
using System;
using System.IO;
using System.Threading.Tasks;
using Exception = System.Exception;
using Newtonsoft.Json;
using Dranono.Mobile.Core.Common.Utils;

namespace Dranono.Mobile.Droid.Utils
{
    public class InternalFileStorageUtil : IInternalFileStorageUtil
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        public void ObjToFile<T>(string filename, T obj)
        {
            string filePath = GetFullFilePath(filename);
            // File.Delete does nothing when the file is absent, so the first write for a name
            // proceeds normally. The file is then recreated from scratch.
            System.IO.File.Delete(filePath);
            string json = JsonConvert.SerializeObject(obj);

            using (StreamWriter sw = System.IO.File.CreateText(filePath))
            {
                sw.Write(json);
                sw.Close();
            }
        }

        public async Task ObjToFileAsync<T>(string filename, T obj)
        {
            string filePath = GetFullFilePath(filename);
            System.IO.File.Delete(filePath);
            string json = JsonConvert.SerializeObject(obj);

            using (StreamWriter sw = System.IO.File.CreateText(filePath))
            {
                await sw.WriteAsync(json);
                sw.Close();
            }
        }

        public T FileToObj<T>(string filename)
        {
            string json;
            // OpenText throws if the file does not exist, so callers can check FileExists first.
            using (StreamReader sr = System.IO.File.OpenText(GetFullFilePath(filename)))
            {
                json = sr.ReadToEnd();
                sr.Close();
            }

            return JsonConvert.DeserializeObject<T>(json);
        }

        public async Task<T> FileToObjAsync<T>(string filename)
        {
            try
            {
                string filePath = GetFullFilePath(filename);

                string json;
                using (StreamReader sr = System.IO.File.OpenText(filePath))
                {
                    json = await sr.ReadToEndAsync();
                    sr.Close();
                }

                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                // Any failure, including a missing file or malformed JSON, ends up here and yields
                // default(T), which is null for a class type.
                Logger.Error(e);
            }

            return default(T);
        }

        public bool FileExists(string filename)
        {
            return System.IO.File.Exists(GetFullFilePath(filename));
        }

        private string GetFullFilePath(string filename)
        {
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), filename);
        }

        public void DeleteFile(string filename)
        {
            System.IO.File.Delete(GetFullFilePath(filename));
        }

        public DateTime GetLastFileWriteTimeUtc(string filename)
        {
            return System.IO.File.GetLastWriteTimeUtc(GetFullFilePath(filename));
        }
    }
}
