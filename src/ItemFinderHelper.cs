/*
 * Contracts for a finder exposing column names and items, and per-item row data.
 */
using System.Collections;
namespace VSAid
{
	interface IItemFinder
	{
		string[] Columns { get; }
		ArrayList Items { get; }
		void ProcessItems(ArrayList items);
	}
	interface IItemFinderItem
	{
		string[] GetData();
	}
}
