/*
 * Formats dates as text. One overload takes a DateTimeExtended with a format and a style that
 * defaults to Normal. The other takes a plain DateTime with a format.
 */
using System;
using Dranono.Mobile.Services.Common.Models;
using DateTimeFormat = Dranono.Mobile.Services.Common.Enums.DateTimeFormat;

namespace Dranono.Mobile.Services.Common.Formatters
{
    public interface IDateFormatter
    {
        string ToString(DateTimeFormat format, DateTimeExtended dateTimeExtended, DateFormatStyle style = DateFormatStyle.Normal);
        string ToString(DateTime inputDate, DateTimeFormat format);
    }
}
