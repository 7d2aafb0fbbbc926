using UnityEngine;

/// <summary>
/// Outcome of a path request; only RPR_REGISTERED names a queued search.
/// </summary>
public enum REQUEST_PATH_RESULT
{
	RPR_FAILED,
	RPR_REGISTERED,
	RPR_AT_DESTINATION,
	RPR_STRAIGHT_PATH_IS_CLEAR,
}

/// <summary>
/// SPR_INCOMPLETE means the list limit was reached before the target.
/// </summary>
public enum SEARCH_PATH_RESULT
{
	SPR_FAIL,					// 검색에 실패함.
	SPR_TARGET_FOUND,			// 목표 위치를 찾음.
	SPR_TARGET_NOT_FOUND,		// 목표 위치가 갈 수 없는 위치.
	SPR_INCOMPLETE				// 경로 리스트 한계치만큼 찾았으나 목표를 찾지 못한 상태.
}
