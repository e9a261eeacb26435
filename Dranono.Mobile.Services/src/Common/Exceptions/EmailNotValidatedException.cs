/*
 * Exception whose Message property is overridden to return one fixed sentence on every instance.
 */
using System;

namespace Dranono.Mobile.Services.Common.Exceptions
{
    public class EmailNotValidatedException : Exception
    {
        public override string Message => "Your email address must be validated before you can login.";
        public EmailNotValidatedException() { }
    }
}
