/*
 * Defines a printable grid coordinate pair, plus a 9-by-10 board size and the tile kinds.
 */
using UnityEngine;

public struct TilePoint
{
	public int x;
	public int y;

	public TilePoint(int px, int py)
	{
		this.x = px;
		this.y = py;
	}

	public override string ToString ()
	{
		return "(" + this.x + ", " + this.y + ")";
	}

}





public class Data
{
	public const int tileWidth = 9;
	public const int tileHeight = 10;
	
	public enum TileTypes
	{
		Empty = 0,
		F1,
		F2,
		F3,
		F4,
		F6,
		
		/// <summary>
		/// Length follows the last kind, so it equals six, the member count before it.
		/// </summary>
		Length
	}
}
