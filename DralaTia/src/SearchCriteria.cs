/*
 * Names the combinations of name and modified-date filters for a search.
 */
namespace DralaTia
{
	public enum SearchCriteria
	{
		ByName,
		ByModifiedFromDate,
		ByModifiedToDate,
		ByModifiedFromAndToDates,
		ByNameAndModifiedDates,
		ByNameOrModifiedDates
	}
}
