/*
 * Input kinds for a dialog text field. Default is 0, the value an unset field holds.
 */
namespace Dranono.Mobile.Services.Common.Enums
{
    public enum MessageDialogInputType
    {
        Default,
        Email,
        Name,
        Number,
        DecimalNumber,
        Password,
        NumericPassword,
        Phone,
        Url
    }
}
