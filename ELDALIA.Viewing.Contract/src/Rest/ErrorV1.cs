/*
 * Error body for REST responses: a code, a message and free-form detail.
 */
namespace ELDALIA.Viewing.Contract.Rest
{
    public class ErrorV1
    {
        public ErrorCodeV1 Code { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Typed as object, so detail of any shape can be attached.
        /// </summary>
        public object Detail { get; set; }
    }

    public enum ErrorCodeV1
    {
        ValidationFailed,
        NoResults,
        Unauthorised
    }
}
