/*
 * Classifies the type text ignoring case: "VALUATION" and "VIRTUALVALUATION" become Valuation,
 * "OPENDAY" becomes OpenDay, and anything else defaults to Viewing; a null name throws.
 */
namespace Dranono.Mobile.Core
{
    public static class AppointmentTypeHelper
    {
        public static AppointmentType GetType(string typeName)
        {
            if (typeName.ToUpperInvariant() == "VALUATION" || typeName.ToUpperInvariant() == ("VIRTUALVALUATION"))
            {
                return AppointmentType.Valuation;
            }
            if (typeName.ToUpperInvariant() == "OPENDAY")
            {
                return AppointmentType.OpenDay;
            }
            return AppointmentType.Viewing;
        }
    }
}
