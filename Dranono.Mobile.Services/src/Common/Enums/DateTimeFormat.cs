namespace Dranono.Mobile.Services.Common.Enums
{
    /// <summary>
    /// Display formats; only LongDate sets its value (0) and the rest follow by position. Time24
    /// and Time24NoSeconds share the same example, as do LongDate and LongDateLongName, so the
    /// examples alone do not tell them apart. Add new members at the end so stored values keep
    /// their meaning.
    /// </summary>
    public enum DateTimeFormat
    {
        /// <summary>
        /// eg: Friday 17 February 2018
        /// </summary>
        LongDate = 0,
        /// <summary>
        /// eg: Fri 17 Feb 2018
        /// </summary>
        LongDateAbbreviatedMonth,
        /// <summary>
        /// eg: 17/02/2018
        /// </summary>
        ShortDate,
        /// <summary>
        /// eg: 17/02/18
        /// </summary>
        ShortDateShortYear,
        /// <summary>
        /// eg: Fri, 17 Feb 2018
        /// </summary>
        LongDateShortName,
        /// <summary>
        /// eg: Fri, 17 Feb 2018 10:30 or Fri, 17 Feb 2018 10:30 AM
        /// </summary>
        LongDateShortNameTime,
        /// <summary>
        /// eg: 17/02/2018 10:30 or 17/02/2018 10:30 AM
        /// </summary>
        ShortDateShortNameTime,
        /// <summary>
        /// eg: 10:30 AM
        /// </summary>
        Time,
        /// <summary>
        /// eg: 1:30 PM
        /// </summary>
        TimeSingle,
        /// <summary>
        /// eg: 15:30
        /// </summary>
        Time24,
        /// <summary>
        /// eg: 18:30
        /// </summary>
        Time24_NoAMPM,
        /// <summary>
        /// eg: 15:30
        /// </summary>
        Time24NoSeconds,
        /// <summary>
        /// eg: Fri 17 Feb
        /// </summary>
        LongDateAbbreviatedMonthNoYear,
        /// <summary>
        /// eg: Fri, 17 Feb 2018 10:30
        /// </summary>
        LongDateShortNameShortDigitsTime,
        /// <summary>
        /// eg: Fri, 17 Feb 10:30
        /// </summary>
        LongDateShortNameNoYearShortDigitsTime,
        /// <summary>
        /// eg: Friday 17 February 2018 10:30
        /// </summary>
        LongDateLongNameTime,
        /// <summary>
        ///     eg: Friday 17 February 2018
        /// </summary>
        LongDateLongName,
        /// <summary>
        ///     eg: Fri, 17 Feb
        /// </summary>
        LongDateShortNameNoYear,
        /// <summary>
        /// eg: 17 Feb
        /// </summary>
        DateAndMonth,
        /// <summary>
        /// eg: Feb 2018
        /// </summary>
        MonthAndYear,
        /// <summary>
        /// eg: Monday 17/02/2018 at 11am
        /// </summary>
        DateAtTime,
        /// <summary>
        /// eg: Monday 14 May 2018 at 11:10am
        /// </summary>
        DateAtTimeLong,
        /// <summary>
        /// eg: Monday 14th May 2018 at 11:10am
        /// </summary>
        DateAtTimeLongWithOrdinals,
        /// <summary>
        /// eg: 14th May 2018
        /// </summary>
        DateWithOrdinals,
        /// <summary>
        /// eg. 2 hrs 30 mins
        /// </summary>
        HoursAndMinutes,
        /// <summary>
        /// eg. Yesterday
        /// </summary>
        Humanised,
        /// <summary>
        /// eg. Yday
        /// </summary>
        HumanisedMinimal,
        /// <summary>
        /// eg. HH:mm dd/MM/yy
        /// </summary>
        TimeStamp,

        /// <summary>
        /// eg. X hour(s) ago
        /// </summary>
        TimeAgo,

        /// <summary>
        /// Names the view models use for the formats above. Humanised, HumanisedMinimal, TimeStamp
        /// and TimeAgo are worked out by the date formatter itself.
        /// </summary>
        HumaniseDateTime = Humanised,
        HumaniseDateForMessageCentre = HumanisedMinimal,
        ConversationsListTimeFormat = TimeStamp,
        DifferenceBetweenTwoToNowUnless5Mins = TimeAgo,
        Long_Date = LongDate,
        FormalDate = LongDate,
        DisplayDayMonthYear = ShortDate,
        LastUpdatedDateSearchAndViewsDate = ShortDate,
        Short_Time = Time,
        LastUpdatedTime = Time,
        AM_PM = TimeSingle,
        TwelveHourTime = TimeSingle,
        DisplayShortDateTime = ShortDateShortNameTime,
        ShortTimeStampInNativePhoneTimeZone = ShortDateShortNameTime,
        DateMarker = LongDateAbbreviatedMonthNoYear,
        ShortDayMonthName = LongDateAbbreviatedMonthNoYear,
        ShortDayMonthLongDayName = LongDateAbbreviatedMonthNoYear,
        ddd_Do_MMM_YYYY_HHmm = LongDateShortNameShortDigitsTime,
        PropertyPageLongDateTime = LongDateLongNameTime,
        WeekDayLongDate_Date_Month_Year_Time = LongDateLongNameTime,
        LongDateWithoutOrdinal = LongDateLongName,
        DayNameDayNumberMonthLong = LongDateShortNameNoYear,
        GridDateFormat = DateAndMonth,
        EventDateMonthandTime = DateAtTime,
        FullDayMonthTime = DateAtTimeLong
    }
}
