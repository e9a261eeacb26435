/*
 * Internal typed reads of configuration values by key, including a nullable date and a string
 * returned after decryption.
 */
using System;

namespace Dranono.Mobile.Services.SiteConfig.Interfaces
{
    internal interface ISiteConfigProvider
    {
        bool ValueAsBool(string key);
        DateTime? ValueAsNullableDateTime(string key);
        double ValueAsDouble(string key);
        string ValueAsString(string key);
        string ValueAsDecryptedString(string key);
    }
}
