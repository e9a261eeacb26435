/*
 * Keeps a bounded in-memory log of timestamped messages that can be drained to the device
 * clipboard for diagnostics, and subclasses supply the platform-specific clipboard write. Messages
 * are collected only while LocalCollectionEnabled is on, and the queue exists only while it is on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MvvmCross.Logging;
using Dranono.Mobile.Services.Common.Interfaces;

namespace Dranono.Mobile.Services.Common.Services
{
    public abstract class BaseLocalLoggingService : ILocalLoggingService
    {
        /// <summary>
        /// The queue is static, so every instance shares it, while the enabled flag belongs to each
        /// instance.
        /// </summary>
        public static Queue<string> _Log;
        protected const int MaxLogMessagesToRetain = 100;
        protected const string LogTimeFormat = "yyyy-MM-dd HH:mm:ss.fffffff";
        protected bool _LocalCollectionEnabled = false;

        public bool LocalCollectionEnabled
        {
            get
            {
                return _LocalCollectionEnabled;
            }

            set
            {
                _LocalCollectionEnabled = value;

                if (_LocalCollectionEnabled)
                {
                    // Setting true always starts a fresh queue and discards existing entries, even
                    // if collection was already on. Setting false drops the queue entirely.
                    _Log = new Queue<string>();
                }
                else
                {
                    _Log = null;
                }
            }
        }

        public void LogMessage(string message)
        {
            try
            {
                if (_LocalCollectionEnabled && _Log != null)
                {
                    // The oldest entry is dropped only once the count exceeds 100, so the queue
                    // levels off at 101 entries.
                    if (_Log.Count > MaxLogMessagesToRetain)
                    {
                        _Log.Dequeue();
                    }

                    _Log.Enqueue($"{DateTime.UtcNow.ToString(LogTimeFormat)} - {message}");
                }
            }
            catch
            {
                // Local log recording shouldn't crash the app if something goes wrong
            }
        }

        public bool TransferMessagesToClipboard()
        {
            var result = true;

            try
            {
                if (_LocalCollectionEnabled && _Log != null)
                {
                    var clipboardString = new StringBuilder();

                    // The count is captured first, so the loop removes exactly the entries present
                    // at the start and the transfer empties the queue.
                    var logEntries = _Log.Count;

                    for (int i=0; i<logEntries; i++)
                    {
                        var logMessage = _Log.Dequeue();

                        clipboardString.AppendLine($"{logMessage}");
                    }

                    SetDeviceClipboardText(clipboardString.ToString());
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        protected abstract void SetDeviceClipboardText(string text);
    }
}
