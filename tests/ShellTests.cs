using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ShellTests
{
	public ShellTests()
	{
		Engine.DataFolder = Path.Combine(Path.GetTempPath(), "slots-tests-" + Guid.NewGuid());
		Engine.Reset();
	}

	[Fact]
	public void J02_SavedPlayer_FirstStartGetsResetValuesAndChangesComeBack()
	{
		var player = new LocalPlayer();
		player.init((s, e) => { });
		Assert.Equal(5000f, player.get_monets());
		Assert.Equal(1, player.get_level());
		Assert.Equal(0.25f, player.get_last_bet());

		float oldMoney = 0, newMoney = 0;
		Player.EventFloatFloat onMoney = (o, n) => { oldMoney = o; newMoney = n; };
		Player.onPlayerMoneyChanged += onMoney;
		player.update_monets(-250);
		player.update_crystals_count(7);
		Player.onPlayerMoneyChanged -= onMoney;
		Assert.Equal(5000f, oldMoney);
		Assert.Equal(4750f, newMoney);

		Engine.Reset();
		var again = new LocalPlayer();
		again.init((s, e) => { });
		Assert.Equal(4750f, again.get_monets());
		Assert.Equal(7, again.get_crystals_count());
	}
}
