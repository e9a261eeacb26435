/*
 * Input for verifying a provisional viewing, with a letting flag and tenancy answers.
 */
using System;
using ELDALIA.Viewing.Contract.Public.InputModels;

namespace ELDALIA.Viewing.Contract.Public.ViewModels
{
    public class VerifyProvisionalV1
    {
        [Obsolete("Value is ignored and will be removed soon")]
        public Guid? UserId { get; set; }
        public bool IsLetting { get; set; }
        /// <summary>
        /// Null unless the sender sets it.
        /// </summary>
        public TenancyRestrictionAnswersV1 TenancyRestrictionAnswers { get; set; }
    }
}
