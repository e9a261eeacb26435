/*
 * Settings for the range picker dialog: its title, the lists of low and high choices, callbacks
 * giving the current selections, a callback receiving the chosen pair, and whether equal ends are
 * rejected.
 */
using Dranono.Mobile.Services.Common.Models;
using System;
using System.Collections.Generic;

namespace Dranono.Mobile.Droid.Controls
{
    public class RangePickerOptions
    {
        public string Title { get; set; }
        public IList<IntegerValuePair> MinValues { get; set; }
        public Func<IntegerValuePair> GetSelectedMinValue { get; set; }
        public IList<IntegerValuePair> MaxValues { get; set; }
        public Func<IntegerValuePair> GetSelectedMaxValue { get; set; }
        public Action<IntegerValuePair, IntegerValuePair> ValuesUpdated { get; set; }
        public bool DontAllowEqualValues { get; set; }
    }
}
