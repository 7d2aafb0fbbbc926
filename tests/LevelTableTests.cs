/*
 * Checks the experience tables ClGlobal.Start fills and the entry GetUnitInfo adds for an id it
 * has no data for.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTableTests
{
	[Fact]
	public void StartFillsTheLevelTableAndUnknownIdsGetAnEmptyEntry()
	{
		ClGlobal.initGameData = false;
		ClGlobal.Start();
		Assert.Equal(150, ClGlobal.levelEXPNeedTable[0]);
		Assert.Equal(150, ClGlobal.levelEXPAccumTable[1]);
		Assert.Equal(350, ClGlobal.levelEXPAccumTable[2]);
		Assert.Equal(7750, ClGlobal.levelEXPAccumTable[15]);

		// The count is read first so the last assertion can show that the lookup added exactly one
		// entry.
		int count = ClGlobal.unitDB.Count;
		UnitInfo info = ClGlobal.GetUnitInfo((EUnitID)4242);
		Assert.Null(info.prefabName);
		Assert.Equal(count + 1, ClGlobal.unitDB.Count);
	}
}
