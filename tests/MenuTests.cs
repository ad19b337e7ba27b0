using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LogoLoadsTheMainMenuOnceATenthOfASecondHasPassed()
	{
		Load("Logo");
		DateTime start = DateTime.Now;
		Assert.True(RunUntil(2, () => Application.loadedLevelName == "MainMenu"));
		Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(0.07));
	}
}
