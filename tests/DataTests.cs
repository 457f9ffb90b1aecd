// The data tables: exact lookups (Tem), whole-segment prefix lists (Lis), null for unknown keys.
using System.Linq;
using Xunit;

public class DataTests
{
    [Fact]
    public void TemFindsExactKeysAndNullForOthers()
    {
        Assert.Equal(0.5f, EnemyTemplate.Tem("enemy_ak").intervalTime);
        Assert.Equal(15, LevelTemplate.Tem(1002).CommonGoldReward);
        Assert.Equal("button", SoundTemplate.Tem("Common", "button").Name);
        Assert.Equal("Store_ads", StoreTemplate.Tem("NoAds").Icon);
        Assert.Equal("第{0}关", StringsTemplate.Tem("@1002").text);

        // Near misses give null: a key prefix, an unknown level number, a group without a sound
        // name, a value of the Icon column and an unknown string key.
        Assert.Null(EnemyTemplate.Tem("enemy"));
        Assert.Null(LevelTemplate.Tem(1021));
        Assert.Null(SoundTemplate.Tem("Common"));
        Assert.Null(StoreTemplate.Tem("Store_ads"));
        Assert.Null(StringsTemplate.Tem("@1008"));
    }

    [Fact]
    public void LisMatchesWholeKeySegmentsOnly()
    {
        Assert.Equal(7, SoundTemplate.Lis("Common").Count);
        Assert.All(SoundTemplate.Lis("Common"), t => Assert.StartsWith("Common:", t.key));
        Assert.Equal(new[] { "BGM:bgm_background01", "BGM:bgm_background02" }, SoundTemplate.Lis("BGM").Select(t => t.key));
        Assert.Equal("Common:coins", Assert.Single(SoundTemplate.Lis("Common", "coins")).key);
        Assert.Empty(SoundTemplate.Lis("Comm"));

        // "enemy" lists nothing although enemy_ak starts with it, since an underscore does not end
        // a segment; Lis() with no key lists the whole table, two enemies here.
        Assert.Empty(EnemyTemplate.Lis("enemy"));
        Assert.Equal(2, EnemyTemplate.Lis().Count);
        Assert.Equal("1001", Assert.Single(LevelTemplate.Lis(1001)).key);
        // 100 is a text prefix of 1001 but not a whole key, so numeric keys follow the same rule.
        Assert.Empty(LevelTemplate.Lis(100));
        Assert.Equal("Game", Assert.Single(StoreTemplate.Lis("Game")).key);
        Assert.Empty(StringsTemplate.Lis("@100"));
        Assert.Equal(7, StringsTemplate.Lis().Count);
    }
}
