/*
 * Internal contract for reference types that produce another T through Clone.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Environment
{
    internal interface ICloneable<T> where T : class
    {
        T Clone();
    }
}
