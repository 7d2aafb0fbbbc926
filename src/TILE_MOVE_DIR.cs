using UnityEngine;

/// <summary>
/// Sixteen steps of 22.5 degrees counted from +X, values 0 to 15; NONE is -1 and INIT is 16, both
/// outside the compass range.
/// </summary>
public enum TILE_MOVE_DIR
{
	TILE_MOVE_NONE = -1,
	TILE_MOVE_0,      // X
	TILE_MOVE_22,     // 1
	TILE_MOVE_45,     // 우측 상단
	TILE_MOVE_67,     // 2
	TILE_MOVE_90,     // Y
	TILE_MOVE_112,	  // 3
	TILE_MOVE_135,    // 좌측 상단
	TILE_MOVE_157,    // 4
	TILE_MOVE_180,    // -X
	TILE_MOVE_202,    // 5
	TILE_MOVE_225,    // 좌측 하단
	TILE_MOVE_247,    // 6
	TILE_MOVE_270,    // -Y
	TILE_MOVE_292,    // 7
	TILE_MOVE_315,    // 우측 하단
	TILE_MOVE_337,    // 8
	TILE_MOVE_INIT,
}
