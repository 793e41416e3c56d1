/// <summary>
/// Ruby and Crystal, five numbered Magic items and three Skill items, valued 0–9.
/// </summary>
public enum InventoryItemType
{
	Ruby = 0,
	Crystal = 1,
	Magic_1 = 2,
	Magic_2 = 3,
	Magic_3 = 4,
	Magic_4 = 5,
	Magic_5 = 6,
	Skill_Fire = 7,
	Skill_Shock = 8,
	Skill_Ice = 9,
}
