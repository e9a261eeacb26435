/*
 * Lists the pill colors; Invisible comes first, so it has the value 0 and is the default of an
 * unset StatusPillViewModelColor.
 */
using MvvmCross.ViewModels;
using Dranono.Mobile.Core.WebViews;
using Dranono.Mobile.Services.Property.Enums;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public enum StatusPillViewModelColor
    {
        Invisible,
        Purple,
        Grey,
        DarkPurple,
        Green,
        White,
        GreenInverted,
        GreyInverted        
    }
}
