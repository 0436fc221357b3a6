/*
 * Holds one board cell's tile type and reports whether it is empty.
 */
using UnityEngine;

public class Cell
{
	public Data.TileTypes cellType;
	
	public bool IsEmpty
	{
		get { return cellType == Data.TileTypes.Empty; }
	}
}
