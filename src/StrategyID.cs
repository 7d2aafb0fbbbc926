/// <summary>
/// Starts at 1, so 0 means no strategy; Experience is 15.
/// </summary>
public enum StrategyID
{
	MaterialResearch = 1, // 자원 탐사
	FirstAid, // 응급처치
	ArmorResearch, // 방어구 연구
	ConstructionResearch, // 구조물 연구
	Repair, // 수리
	BootCamp, // 신병 훈련소
	MartialArtAcademy, // 무술학원 
	MagicAcademy, // 마법학원
	TrainingAct, // 훈련법
	
	InductionCenter, // 신병 모집소
	Morale, // 사기
	Encouragement, // 격려
	Wisdom, // 지혜
	Valor, // 용맹
	Experience, // 경험
}
