/*
 * Per-user store of notification records. It is set up for a user and later closed or
 * checkpointed. Records are queried by id, by id list or by predicate, and written singly or in
 * batches; the store also keeps a nullable last fetch date.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Dranono.Mobile.Services.Common.Services.Storage.Notifications.Data;

namespace Dranono.Mobile.Services.Common.Services.Storage.Notifications
{
    public interface INotificationCacheStorageService
    {
        bool IsInitialised { get; }

        void InitForUser(int userId, Guid? publicUserId);
        
        void Close();

        void Checkpoint();

        bool Exists(string notificationId);
        bool Any();

        /// <summary>
        /// Predicates are expression trees rather than delegates, so an implementation can inspect
        /// or translate them instead of only running them.
        /// </summary>
        int Count(Expression<Func<NotificationDataModel, bool>> predicate);

        NotificationDataModel Get(string notificationId);

        IEnumerable<NotificationDataModel> Get(IEnumerable<string> notificationIds);

        IEnumerable<NotificationDataModel> Get(Expression<Func<NotificationDataModel, bool>> predicate);

        IEnumerable<NotificationDataModel> GetAll();

        bool AddOrUpdate(NotificationDataModel notification);

        bool AddOrUpdate(IEnumerable<NotificationDataModel> notifications);

        bool Remove(string notificationId);

        /// <summary>
        /// Both accessors use DateTime?, so the date can be read as absent or set back to null.
        /// </summary>
        DateTime? GetLastFetchDate();
        void SetLastFetchDate(DateTime? date);
    }
}
