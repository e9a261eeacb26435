/*
 * Shows a count as text reading "N character(s) remaining" and turns red once the count drops
 * below zero. Setting CharactersRemaining is the only thing that refreshes the text, so the
 * placeholder from Initialize shows until then.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Math = System.Math;

namespace Dranono.Mobile.Droid.Controls
{
    public class CharactersRemainingLabel : TextView
    {
        private int _charactersRemaining;

        public CharactersRemainingLabel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public CharactersRemainingLabel(Context context, IAttributeSet attrs, int defStyle) : base(context,
            attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            Text = "Characters remaining not set";
        }

        public int CharactersRemaining
        {
            get => _charactersRemaining;
            set
            {
                _charactersRemaining = value;
                UpdateText();
            }
        }

        private void UpdateText()
        {
            // Math.Abs makes -1 singular too, so -1 gives "-1 character remaining" while 0 gives
            // "0 characters remaining".
            if (Math.Abs(_charactersRemaining) == 1)
            {
                Text = $"{_charactersRemaining} character remaining";
            }
            else
            {
                Text = $"{_charactersRemaining} characters remaining";
            }

            // Zero still counts as within the limit and stays black; only negative counts turn
            // red.
            if (_charactersRemaining >= 0)
            {
                SetTextColor(Color.Black);
            }
            else
            {
                SetTextColor(Color.Red);
            }
        }
    }
}
