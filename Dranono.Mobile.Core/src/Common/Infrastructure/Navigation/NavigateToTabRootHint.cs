/*
 * A BaseTabHint subtype that differs from it only by type.
 */
namespace Dranono.Mobile.Core.Common.Infrastructure.Navigation
{
	public class NavigateToTabRootHint : BaseTabHint
	{
		public NavigateToTabRootHint(string viewModelName) : base(viewModelName) { }
	}
}
