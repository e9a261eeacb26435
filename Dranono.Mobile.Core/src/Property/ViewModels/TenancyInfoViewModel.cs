/*
 * Holds the tenancy details of a rental property as bindable values: text fields for availability,
 * terms, furnishing, tax band and deposit, and yes/no flags for student, shared, pets and smoking.
 * Each setter goes through RaiseAndUpdate from BaseViewModel.
 */
using MvvmCross.Commands;
using Dranono.Mobile.Core.Common.ViewModels.Base;

namespace Dranono.Mobile.Core.Property.ViewModels
{
    public class TenancyInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// These five fields are strings, so any formatting of dates or amounts has to be done
        /// before the value is assigned.
        /// </summary>
        private string _availableFrom;
        public string AvailableFrom
        {
            get => _availableFrom;
            set => RaiseAndUpdate(ref _availableFrom, value);
        }

        private string _terms;
        public string Terms
        {
            get => _terms;
            set => RaiseAndUpdate(ref _terms, value);
        }

        private string _furnished;
        public string Furnished
        {
            get => _furnished;
            set => RaiseAndUpdate(ref _furnished, value);
        }

        private string _taxBand;
        public string TaxBand
        {
            get => _taxBand;
            set => RaiseAndUpdate(ref _taxBand, value);
        }

        private string _deposit;
        public string Deposit
        {
            get => _deposit;
            set => RaiseAndUpdate(ref _deposit, value);
        }

        /// <summary>
        /// The four flags default to false until they are set.
        /// </summary>
        private bool _studentLet;
        public bool StudentLet
        {
            get => _studentLet;
            set => RaiseAndUpdate(ref _studentLet, value);
        }

        private bool _shared;
        public bool Shared
        {
            get => _shared;
            set => RaiseAndUpdate(ref _shared, value);
        }

        private bool _petsPermitted;
        public bool PetsPermitted
        {
            get => _petsPermitted;
            set => RaiseAndUpdate(ref _petsPermitted, value);
        }

        private bool _smokersPermitted;
        public bool SmokersPermitted
        {
            get => _smokersPermitted;
            set => RaiseAndUpdate(ref _smokersPermitted, value);
        }
    }
}
