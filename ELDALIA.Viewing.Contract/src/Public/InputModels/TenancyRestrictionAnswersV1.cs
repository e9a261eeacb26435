/*
 * Pet and smoker answers, sent with letting viewing requests.
 */
namespace ELDALIA.Viewing.Contract.Public.InputModels
{
    public class TenancyRestrictionAnswersV1
    {
        public bool HasPets { get; set; }
        public bool IsSmoker { get; set; }
    }
}
