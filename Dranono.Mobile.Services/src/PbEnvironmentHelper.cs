/*
 * Extension methods turn a PbEnvironment value into a lowercase environment label or into a
 * host-name suffix that begins with a dot.
 */
namespace Dranono.Mobile.Services
{
    public static class PbEnvironmentHelper
    {
        public static string ToFriendly(this PbEnvironment value)
        {
            switch (value)
            {
                case PbEnvironment.Development:
                    return "development";
                case PbEnvironment.QA:
                    return "qa";
                case PbEnvironment.Hotfix:
                    return "hotfix";
                case PbEnvironment.Production:
                    return "production";
            }

            // Reached for any value not listed above, including values cast from undefined
            // integers.
            return "";
        }

        public static string ToDomainString(this PbEnvironment value)
        {
            switch (value)
            {
                case PbEnvironment.QA:
                    return ".qa.homesales-test.example";
                case PbEnvironment.Production:
                    return ".homesales.example";
            }

            // Only QA and Production map to a suffix; Development, Hotfix and any other value get
            // an empty string.
            return "";
        }
    }
}
