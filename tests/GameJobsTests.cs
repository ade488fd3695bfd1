// The game and player jobs (G1-G10).
using UnityEngine;
using Xunit;

public class GameJobsTests : GameTest
{
    [Fact]
    public void FirstStartShowsTheMissionAndGivesFists()
    {
        GameController gc = Load(tutorSeen: false);
        Assert.True(gc.intro.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("tutor_"));
        Assert.Equal(1, Count(ItemType.Fists));
        Assert.True(InventoryEquipped.Instance.HaveItem(ItemType.Fists));
        Assert.Equal(ItemType.Fists, gc.weaponController.currentWeaponType);
    }
}
