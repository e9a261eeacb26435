/*
 * Passes FFImageLoading's logger calls on to an MvvmCross log, putting "[ImageLoading]: " before
 * every message so image-loading lines stand out in the shared log.
 */
using FFImageLoading.Helpers;
using MvvmCross.Logging;
using System;
namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public class ImageLoadingLogAdapter : IMiniLogger
    {
        readonly IMvxLog _mvxLog;
        public ImageLoadingLogAdapter(IMvxLog mvxLog)
        {
            _mvxLog = mvxLog;
        }
        public void Debug(string message)
        {
            _mvxLog.Debug("[ImageLoading]: " + message);
        }

        public void Error(string errorMessage)
        {
            _mvxLog.Error("[ImageLoading]: " + errorMessage);
        }

        /// <summary>
        /// This overload uses ErrorException so the exception itself reaches the log along with the
        /// prefixed text.
        /// </summary>
        public void Error(string errorMessage, Exception ex)
        {
            _mvxLog.ErrorException("[ImageLoading]: " + errorMessage, ex);
        }
    }
}
