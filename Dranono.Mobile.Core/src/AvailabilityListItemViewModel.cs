/*
 * Turns one DiaryRule into display text for a list row: a status pill, a date line and up to two
 * title/text detail pairs, chosen by the rule's event type and by whether its dates fall on one
 * day. The constructor picks one of three setup methods, and each fills the pill, the date text
 * and both detail pairs, using GetDateText and, for repeating rules, GetDays. Edit and delete are
 * not carried out here: the commands hand this item back to callbacks supplied by the owner. A
 * null edit callback also sets CanEditAvailability to false. The date formatter is resolved from
 * the IoC container when the item is created.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.Base;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Services.Common.Enums;
using Dranono.Mobile.Services.Common.Formatters;
using Dranono.Mobile.Services.Diary.Models.Response;
using Dranono.Mobile.Services.InversionOfControl;

namespace Dranono.Mobile.Core
{
    public class AvailabilityListItemViewModel : ObservableObject
    {
        public int RuleId { get; private set; }
        /// <summary>
        /// Each read of these properties builds a new command object; both commands end in a
        /// callback that receives this item.
        /// </summary>
        public IMvxAsyncCommand DeleteCommand => new MvxAsyncCommand(RaiseDelete);
        public IMvxAsyncCommand EditCommand => new MvxAsyncCommand(RaiseEdit);

        private readonly Func<AvailabilityListItemViewModel, Task> _editFunc;
        private readonly Func<AvailabilityListItemViewModel, Task> _deleteFunc;

        private bool _canEditAvailability;
        public bool CanEditAvailability { get => _canEditAvailability; set => this.SetProperty(ref _canEditAvailability, value); }

        private DiaryRule _diaryRuleItem;
        public DiaryRule DiaryRuleItem { get => _diaryRuleItem; set => this.SetProperty(ref _diaryRuleItem, value); }

        private string _groupTitle;
        public string GroupTitle { get => _groupTitle; set => this.SetProperty(ref _groupTitle, value); }

        private StatusPillViewModel _pillData;
        public StatusPillViewModel PillData { get => _pillData; set => this.SetProperty(ref _pillData, value); }

        private string _dateText;
        public string DateText { get => _dateText; set => this.SetProperty(ref _dateText, value); }

        private string _detailTitle1;
        public string DetailTitle1 { get => _detailTitle1; set => this.SetProperty(ref _detailTitle1, value); }

        private string _detailText1;
        public string DetailText1 { get => _detailText1; set => this.SetProperty(ref _detailText1, value); }

        private string _detailTitle2;
        public string DetailTitle2 { get => _detailTitle2; set => this.SetProperty(ref _detailTitle2, value); }

        private string _detailText2;
        public string DetailText2 { get => _detailText2; set => this.SetProperty(ref _detailText2, value); }

        private readonly IDateFormatter _dateFormatter = IoC.Container.Get<IDateFormatter>();

        public AvailabilityListItemViewModel(DiaryRule diaryRule, Func<AvailabilityListItemViewModel, Task> editFunc, Func<AvailabilityListItemViewModel, Task> deleteFunc)
        {
            // Id must hold a value here; RuleId keeps a plain int copy for identifying the row.
            RuleId = diaryRule.Id.Value;
            DiaryRuleItem = diaryRule;
            _editFunc = editFunc;
            _deleteFunc = deleteFunc;

            CanEditAvailability = editFunc != null;

            // A rule of any other event type runs no setup, so its pill, date and detail
            // properties stay null.
            if (diaryRule.EventType == EventType.OpenDay)
            {
                SetupOpenDay(diaryRule);
            }
            else if (diaryRule.EventType == EventType.Availability)
            {
                // One off date
                if (diaryRule.DateFrom.Date == diaryRule.DateTo?.Date)
                {
                    SetupOneOff(diaryRule);
                }
                // Repeating
                else
                {
                    // A null DateTo never equals DateFrom.Date, so open-ended rules also come
                    // here, e.g. a rule starting on a given day with no end date is shown as
                    // repeating.
                    SetupRepeating(diaryRule);
                }
            }
        }

        private void SetupOpenDay(DiaryRule diaryRule)
        {
            PillData = new StatusPillViewModel { Color = StatusPillViewModelColor.GreenInverted, Text = "Open day set" };

            DateText = GetDateText(diaryRule);

            DetailTitle1 = "Address";
            DetailText1 = diaryRule.Address;

            DetailTitle2 = "Times";
            // Each slot's string form is joined with ", ", and an empty Slots gives an empty
            // string.
            DetailText2 = string.Join(", ", diaryRule.Slots);
        }

        private void SetupOneOff(DiaryRule diaryRule)
        {
            PillData = new StatusPillViewModel { Color = StatusPillViewModelColor.GreenInverted, Text = "Availability set" };

            DateText = GetDateText(diaryRule);

            DetailTitle1 = "Times";
            DetailText1 = string.Join(", ", diaryRule.Slots);

            // Empty strings clear the second pair so a one-off row shows only its times.
            DetailTitle2 = "";
            DetailText2 = "";
        }

        private void SetupRepeating(DiaryRule diaryRule)
        {
            PillData = new StatusPillViewModel { Color = StatusPillViewModelColor.GreenInverted, Text = "Availability set" };

            DateText = GetDateText(diaryRule);

            DetailTitle1 = "Days set:";
            DetailText1 = GetDays(diaryRule);

            DetailTitle2 = "Times";
            DetailText2 = string.Join(", ", diaryRule.Slots);
        }

        private string GetDateText(DiaryRule diaryRule)
        {
            if (diaryRule.DateTo == null)
            {
                // An open-ended rule shows its start date followed by "- Until further notice".
                return $"{_dateFormatter.ToString(diaryRule.DateFrom, DateTimeFormat.ShortDayMonthName)} - Until further notice";
            }

            var start = _dateFormatter.ToString(diaryRule.DateFrom, DateTimeFormat.ShortDayMonthName);

            // Matching calendar days give the start date alone, as for one-off rules; otherwise
            // the text is "start - end", with both dates in the same short format.
            if (diaryRule.DateFrom.Date == diaryRule.DateTo.Value.Date)
            {
                return start;
            }

            var end = _dateFormatter.ToString(diaryRule.DateTo.Value, DateTimeFormat.ShortDayMonthName);
            return $"{start} - {end}";
        }

        private string GetDays(DiaryRule diaryRule)
        {
            // Builds three-letter day abbreviations separated by two spaces, e.g. days parsing to
            // Monday and Wednesday give "Mon  Wed". Days that fail to parse are skipped, and an
            // empty Days gives "".
            return diaryRule.Days.Aggregate("", (result, day) =>
                {
                    // Parsing the day's string form accepts a DayOfWeek name or its number, e.g. 1
                    // maps to Monday.
                    if (Enum.TryParse(day.ToString(), out DayOfWeek enumDay))
                    {
                        if (result.Length > 0)
                        {
                            result += "  ";
                        }
                        result += enumDay.ToString().Substring(0, 3);
                    }

                    return result;
                });
        }

        /// <summary>
        /// Does nothing when no edit callback was given, which is the same case where
        /// CanEditAvailability is false.
        /// </summary>
        private async Task RaiseEdit()
        {
            if (_editFunc != null)
            {
                await _editFunc.Invoke(this);
            }
        }

        /// <summary>
        /// The delete callback is optional in the same way; without it the command completes
        /// without any effect.
        /// </summary>
        private async Task RaiseDelete()
        {
            if (_deleteFunc != null)
            {
                await _deleteFunc.Invoke(this);
            }
        }
    }
}
