/*
 * Shows a list of items as single-selection Material chips and writes each chip's checked state
 * back to its item. A dictionary maps every live chip to its item so the change handler can find
 * it. Chips are rebuilt from ChipItems whenever the list is assigned and whenever the view is
 * attached, and they are torn down along with their handlers when it is detached. After storing
 * the new state, a change also runs ItemClick with that item.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Chip;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels;
using Dranono.Mobile.Droid.Utils;
using Math = System.Math;

namespace Dranono.Mobile.Droid.Controls
{
    public class PBChipGroup : ChipGroup
    {
        private IEnumerable<ChipItemViewModel> _chipItems;
        private readonly Dictionary<Chip, ChipItemViewModel> _chipDictionary = new Dictionary<Chip, ChipItemViewModel>();

        public PBChipGroup(Context context) : base(context)
        {
            Initialize();
        }

        public PBChipGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PBChipGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Spacing is given in dp and converted to pixels so the gap scales with screen
            // density.
            ChipSpacingVertical = PixelUtil.DpToPx(Context, 10);
            ChipSpacingHorizontal = PixelUtil.DpToPx(Context, 10);
            SingleSelection = true;
        }

        private void UpdateChips()
        {
            // Clearing first unhooks and drops the old chips, so a rebuild replaces the chips
            // rather than appending to them.
            ClearChips();

            // A null list leaves the group empty rather than failing.
            if (ChipItems == null) return;

            foreach (var chipItem in ChipItems)
            {
                var chip = CreateChip(Context, chipItem);
                AddView(chip);
                _chipDictionary.Add(chip, chipItem);
            }
        }

        private void ClearChips()
        {
            // Handlers are unhooked before the chips are dropped, so removed chips no longer write
            // to their items.
            foreach (var chip in _chipDictionary.Keys)
            {
                chip.CheckedChange -= Chip_CheckedChange;
            }

            _chipDictionary.Clear();
            RemoveAllViews();
        }

        private Chip CreateChip(Context context, ChipItemViewModel chipItem)
        {
            var chip = new Chip(context)
            {
                Text = chipItem.Title,
                Clickable = true,
                Checkable = true,
                CheckedIconVisible = false,
                Checked = chipItem.Selected,
                ChipBackgroundColor = Resources.GetColorStateList(Resource.Color.cell_chip_button_background),
                ChipStrokeColor = Resources.GetColorStateList(Resource.Color.cell_chip_button_stroke),
                ChipStrokeWidth = 2.0f,
                TextAlignment = TextAlignment.Center
            };
            chip.SetTextColor(Resources.GetColorStateList(Resource.Color.cell_chip_button_text));
            chip.SetTextSize(ComplexUnitType.Sp, 15);
            // The handler is attached after Checked is set in the initializer, so the initial
            // state does not fire it.
            chip.CheckedChange += Chip_CheckedChange;
            return chip;
        }

        private void Chip_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (sender is Chip chip)
            {
                // Every chip this group creates is added to the dictionary right after creation,
                // so this lookup finds its item.
                var chipItem = _chipDictionary[chip];
                chipItem.Selected = chip.Checked;
                ItemClick?.Execute(chipItem);
            }
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            ClearChips();
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Chips are rebuilt on each attach because detaching cleared them, which keeps the
            // view in step with the current ChipItems.
            UpdateChips();
        }

        public IEnumerable<ChipItemViewModel> ChipItems
        {
            get => _chipItems;
            set
            {
                _chipItems = value;
                UpdateChips();
            }
        }

        public IMvxCommand<ChipItemViewModel> ItemClick { get; set; }
    }
}
