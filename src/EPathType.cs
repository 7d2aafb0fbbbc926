/// <summary>
/// What blocks a tile, as bit flags; PT_BLOCK_ALL_MASK holds all three.
/// </summary>
[System.Flags]
public enum EPathType
{
	PT_BLOCK_UNIT = 1,
	PT_BLOCK_DOOR = 2,
	PT_BLOCK_STRUCTURE = 4,
	PT_BLOCK_ALL_MASK = 7,
}
