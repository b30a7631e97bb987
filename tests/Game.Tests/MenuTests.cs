using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void GameManagerSplitsItsBanksIntoLockedAndUnlocked()
    {
        Play.Boot();
        Play.Run("frames 2");
        GameManager gm = GameManager.instance;
        Assert.Equal(new[] { "Seeker" }, gm.weaponPrefs.lockedWeapons.Select(w => w.WeaponName));
        Assert.Equal(4, gm.weaponPrefs.unlockedWeapons.Count);
        Assert.Equal(new[] { "Nate" }, gm.charPrefs.lockedCharacters.Select(c => c.CharacterName));
        Assert.Equal(new[] { "Suki", "Telrilin" }, gm.charPrefs.unlockedCharacters.Select(c => c.CharacterName));
    }
}
