// J36: the helpers that callers use.
using System.Collections.Generic;
using Xunit;
using Zalmera;

public class HelpersTests : GameTest
{
	[Fact]
	public void IntListSurvivesTheTextFormTheSaveUses()
	{
		List<int> ids = new List<int> { 3, 14, 7 };
		Assert.Equal(ids, Utils.ConvertStringToIntList(Utils.ConvertIntListToString(ids)));
		Assert.Empty(Utils.ConvertStringToIntList(Utils.ConvertIntListToString(new List<int>())));
	}
}
