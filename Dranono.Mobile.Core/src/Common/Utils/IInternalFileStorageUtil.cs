/*
 * Declares named-file storage for objects of any type T: synchronous and asynchronous save and
 * load, an existence check, deletion, and the last UTC write time.
 */
using System;
using System.Threading.Tasks;

namespace Dranono.Mobile.Core.Common.Utils
{
    public interface IInternalFileStorageUtil
    {
        void ObjToFile<T>(string filename, T obj);
        Task ObjToFileAsync<T>(string filename, T obj);
        Task<T> FileToObjAsync<T>(string filename);
        T FileToObj<T>(string filename);
        bool FileExists(string filename);
        void DeleteFile(string filename);
        DateTime GetLastFileWriteTimeUtc(string filename);
    }
}
