/*
 * An attribute whose only data is SuppressRegister, which stays false unless the bool constructor
 * sets it to true.
 */
using System;

namespace Dranono.Mobile.Core.Common.Infrastructure
{
    public class LoginRequiredAttribute : Attribute
    {
        public LoginRequiredAttribute()
        {
        }

        public LoginRequiredAttribute(bool suppressRegister)
        {
            SuppressRegister = suppressRegister;
        }

        public bool SuppressRegister { get; private set; }
    }
}
