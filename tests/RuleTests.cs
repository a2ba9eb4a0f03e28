/*
 * Tests the editor's data rules with no scene: tile maps grow and shrink at their far edge and
 * never go below 1 by 1, new dots take the lowest unused number, walls are read from single bits
 * of a tile value, and packs survive a JSON round trip with deep stage copies. Walls reads the
 * four wall checks in the order left, right, down, up.
 */
using System.Linq;
using Xunit;

/// <summary>The rules that the editor rests on.</summary>
public class RuleTests
{
    [Fact]
    public void Tile_map_grows_and_shrinks_at_the_end_and_never_below_one()
    {
        // A new stage's tile map is 5 by 5, so one added column and row make it 6 by 6, and the
        // new corner (5, 5) is 0.
        var map = new Stage("Basic", 1).GridCells;
        map.map[0].list[0].value = 7;
        map.AddCol();
        map.AddRow();
        Assert.Equal(6, map.GetWidth());
        Assert.Equal(6, map.GetHeight());
        Assert.Equal(6, map.map[5].list.Count);
        Assert.Equal(0, map.GetValueAt(5, 5));

        // Eight removals from 6 would reach -2, but both sizes stop at 1. The value at (0, 0)
        // survives because removal happens at the far edge.
        for (int i = 0; i < 8; i++)
        {
            map.SubCol();
            map.SubRow();
        }
        Assert.Equal(1, map.GetWidth());
        Assert.Equal(1, map.GetHeight());
        Assert.Equal(7, map.GetValueAt(0, 0));
    }

    [Fact]
    public void Dot_index_is_the_lowest_unused_number_or_minus_one_when_full()
    {
        var stage = new Stage("Basic", 1);
        // Dots 1 and 3 are in use, so the lowest free number is 2. Once every tile holds a
        // distinct dot there is none, and -1 is returned.
        Assert.Equal(1, stage.GetDotIndex());
        stage.DotPositions.map[0].list[0].value = 1;
        stage.DotPositions.map[2].list[3].value = 3;
        Assert.Equal(2, stage.GetDotIndex());

        int dot = 1;
        foreach (var tile in stage.DotPositions.map.SelectMany(row => row.list))
            tile.value = dot++;
        Assert.Equal(-1, stage.GetDotIndex());
    }

    [Fact]
    public void Wall_bits_are_read_one_by_one()
    {
        // From these cases, 16 is the left wall and 2 the up wall, 12 sets right and down, and bit
        // 1 sets no wall; 30 sets all four.
        Assert.Equal(new[] { true, false, false, false }, Walls(0b10001));
        Assert.Equal(new[] { false, true, true, false }, Walls(0b01100));
        Assert.Equal(new[] { true, true, true, true }, Walls(30));
        Assert.Equal(new[] { false, false, false, false }, Walls(1));
    }

    private static bool[] Walls(int value)
    {
        return new[] { Tile.IsBlockLeft(value), Tile.IsBlockRight(value), Tile.IsBlockDown(value), Tile.IsBlockUp(value) };
    }

    [Fact]
    public void Pack_json_round_trips_and_copies_are_deep()
    {
        var data = new StageData("Basic");
        data.stageList.Add(new Stage("Basic", 2));
        data.stageList[0].DotPositions.map[1].list[2].value = 4;

        // Parsing the JSON and writing it again must give identical text, including a dot set to 4
        // at (1, 2).
        var parsed = StageData.ParseStageData(data.ToJson());
        Assert.Equal(data.ToJson(), parsed.ToJson());
        Assert.Equal(4, parsed.stageList[0].DotPositions.GetValueAt(1, 2));

        // The copy must not share tiles: changing its (0, 0) leaves the parsed stage at 0.
        var copy = parsed.stageList[0].GetCopy();
        copy.GridCells.map[0].list[0].value = 30;
        Assert.Equal(0, parsed.stageList[0].GridCells.GetValueAt(0, 0));
    }
}
