/*
 * Extends CancellationTokenSource with an IsDisposed flag, so callers can recognise a disposed
 * source before using its token.
 */
using System.Threading;

namespace Dranono.Mobile.Services.Common.Models
{
    public class PBCancellationTokenSource : CancellationTokenSource
    {
        public bool IsDisposed { get; private set; }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            IsDisposed = true;
        }
    }
}
