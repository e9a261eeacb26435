using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using LiteDB;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications.Data;
using Xamarin.Essentials;

namespace Dranono.Mobile.Services.Common.Services.Storage.Notifications.Provider
{
    /// <summary>
    /// Notification store in one LiteDB file per user id in the app data folder. While no user
    /// store is open, reads find nothing and writes are not made.
    /// </summary>
    public class LiteDbNotificationCacheStorageProvider : INotificationCacheStorageService
    {
        private const string NotificationsCollectionName = "notifications";
        private const string FetchDatesCollectionName = "fetchdates";
        private const string LastFetchDateKey = "LastFetchDate";

        private LiteDatabase _database;
        private ILiteCollection<NotificationDataModel> _notifications;
        private ILiteCollection<FetchDate> _fetchDates;

        public bool IsInitialised => _database != null;

        public void InitForUser(int userId, Guid? publicUserId)
        {
            Close();
            Directory.CreateDirectory(FileSystem.AppDataDirectory);

            var mapper = new BsonMapper();
            mapper.Entity<NotificationDataModel>().Id(x => x.NotificationId, false);
            mapper.Entity<FetchDate>().Id(x => x.Key, false);
            // Notification dates are UTC times (the fetch date goes to the server as "from" in
            // format "u"), so each is kept and read back as UTC with the same clock time.
            mapper.RegisterType<DateTime>(date => new BsonValue(DateTime.SpecifyKind(date, DateTimeKind.Utc)), bson => bson.AsDateTime);

            var fileName = Path.Combine(FileSystem.AppDataDirectory, $"notifications_{userId}.db");
            var database = new LiteDatabase(new ConnectionString { Filename = fileName }, mapper);
            database.UtcDate = true;

            _notifications = database.GetCollection<NotificationDataModel>(NotificationsCollectionName);
            _notifications.EnsureIndex(x => x.IsRead);
            _notifications.EnsureIndex(x => x.TypeOfNotification);
            _fetchDates = database.GetCollection<FetchDate>(FetchDatesCollectionName);
            _database = database;
        }

        public void Close()
        {
            var database = _database;
            _database = null;
            _notifications = null;
            _fetchDates = null;
            database?.Dispose();
        }

        public void Checkpoint()
        {
            _database?.Checkpoint();
        }

        public bool Exists(string notificationId)
        {
            var notifications = _notifications;
            return notifications != null && notifications.Exists(x => x.NotificationId == notificationId);
        }

        public bool Any()
        {
            var notifications = _notifications;
            return notifications != null && notifications.Query().Exists();
        }

        public int Count(Expression<Func<NotificationDataModel, bool>> predicate)
        {
            var notifications = _notifications;
            return notifications == null ? 0 : notifications.Count(predicate);
        }

        /// <summary>
        /// Null when the id is not stored.
        /// </summary>
        public NotificationDataModel Get(string notificationId)
        {
            return _notifications?.FindById(notificationId);
        }

        /// <summary>
        /// Ids that are not stored are left out. Like the other reads, the result is a list read
        /// at once, so changes made to its items reach the store only through AddOrUpdate.
        /// </summary>
        public IEnumerable<NotificationDataModel> Get(IEnumerable<string> notificationIds)
        {
            var ids = notificationIds.ToList();
            return Get(x => ids.Contains(x.NotificationId));
        }

        public IEnumerable<NotificationDataModel> Get(Expression<Func<NotificationDataModel, bool>> predicate)
        {
            var notifications = _notifications;
            return notifications == null ? new List<NotificationDataModel>() : notifications.Find(predicate).ToList();
        }

        public IEnumerable<NotificationDataModel> GetAll()
        {
            var notifications = _notifications;
            return notifications == null ? new List<NotificationDataModel>() : notifications.FindAll().ToList();
        }

        public bool AddOrUpdate(NotificationDataModel notification)
        {
            var notifications = _notifications;
            if (notifications == null)
            {
                return false;
            }

            notifications.Upsert(notification);
            return true;
        }

        public bool AddOrUpdate(IEnumerable<NotificationDataModel> notifications)
        {
            var store = _notifications;
            if (store == null)
            {
                return false;
            }

            store.Upsert(notifications);
            return true;
        }

        public bool Remove(string notificationId)
        {
            var notifications = _notifications;
            return notifications != null && notifications.Delete(notificationId);
        }

        public DateTime? GetLastFetchDate()
        {
            return _fetchDates?.FindById(LastFetchDateKey)?.Date;
        }

        public void SetLastFetchDate(DateTime? date)
        {
            var fetchDates = _fetchDates;
            if (fetchDates == null)
            {
                return;
            }

            if (date.HasValue)
            {
                fetchDates.Upsert(new FetchDate { Key = LastFetchDateKey, Date = date.Value });
            }
            else
            {
                fetchDates.Delete(LastFetchDateKey);
            }
        }

        private class FetchDate
        {
            public string Key { get; set; }

            public DateTime Date { get; set; }
        }
    }
}
