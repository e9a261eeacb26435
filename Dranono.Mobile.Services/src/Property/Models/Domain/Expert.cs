/*
 * Holds an expert's name, image, phone and agent id; FullName joins forename and surname with one
 * space.
 */
namespace Dranono.Mobile.Services.Property.Models.Domain
{
	public class Expert
	{
		public string Forename { get; set; }
		public string Surname { get; set; }
		public string ImageUrl { get; set; }
		public string PhoneNumber { get; set; }
		public int AgentId { get; set; }

		public string FullName => Forename + ' ' + Surname;
	}
}
