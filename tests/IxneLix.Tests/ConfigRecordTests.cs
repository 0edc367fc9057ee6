using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using IxneLix.Common.Config;
using ProtoBuf;
using Xunit;

namespace IxneLix.Tests
{
    // Resume, replay and the config tables rest on the records' own contracts: whatever a level holds
    // must come back the same through protobuf-net and through XmlSerializer.
    public class ConfigRecordTests
    {
        private static PBLevelSetting MakeLevel()
        {
            var board = new PBChessBoard { width = 2, height = 2, offset_x = 1, offset_y = 3, falling_init = true };
            for (int y = 0; y < 2; y++)
            {
                for (int x = 0; x < 2; x++)
                {
                    var cell = new PBCell
                    {
                        pos = new PBCellPos { x = x, y = y },
                        init_chip_id = (uint)(10 + x + 2 * y),
                        gravity_side = ESide.Side_Right,
                        right_wall = x == 0,
                        bottom_wall = y == 1,
                        collection_point = y == 1,
                    };
                    cell.cell_layer.Add(new PBCellLayer { chip_id = (uint)(100 + x), block_grade = y + 1 });
                    board.cells.Add(cell);
                }
            }
            board.cells[0].teleporter = new PBCellPos { x = 1, y = 1 };

            var level = new PBLevelSetting { level_id = "L7", level_num = 7, level_name = "seven", background = "bg_2" };
            level.chess_board = board;
            level.level_goal = new PBLevelGoal { limit_steps = 25, limit_seconds = 0 };
            level.level_goal.collections.Add(new PBCollection { chip_id = 3, number = 12, weight = 1 });
            level.level_goal.star_scores.AddRange(new uint[] { 1000, 2000, 3000 });
            level.seed_info = new PBSeedInfo { fixed_seed = 42, seed_num = 2 };
            level.seed_info.alternative_seed.Add(new PBSeed { seed = 7, seed_name = "a" });
            level.seed_info.used_seed_list.Add(7);
            level.cameras.Add(new PBCameraInfo { pos_min = new PBCellPos { x = 0, y = 0 }, pos_max = new PBCellPos { x = 1, y = 1 } });
            return level;
        }

        [Fact]
        public void LevelSettingComesBackEqualThroughProtobufAndXml()
        {
            PBLevelSetting level = MakeLevel();

            var proto = new MemoryStream();
            Serializer.Serialize(proto, level);
            proto.Position = 0;
            AssertSame(level, Serializer.Deserialize<PBLevelSetting>(proto), "level");

            var xml = new XmlSerializer(typeof(PBLevelSetting));
            var text = new StringWriter();
            xml.Serialize(text, level);
            AssertSame(level, (PBLevelSetting)xml.Deserialize(new StringReader(text.ToString())), "level");
        }

        // Field by field over the public properties, into nested records and lists.
        private static void AssertSame(object expected, object actual, string path)
        {
            if (expected == null)
            {
                Assert.True(actual == null || (actual is IList list && list.Count == 0), path + " should be empty");
                return;
            }
            Assert.NotNull(actual);
            System.Type type = expected.GetType();
            if (type.IsPrimitive || type.IsEnum || expected is string)
            {
                Assert.True(expected.Equals(actual), path + ": " + expected + " != " + actual);
                return;
            }
            if (expected is IList expectedList)
            {
                var actualList = (IList)actual;
                Assert.True(expectedList.Count == actualList.Count, path + ".Count");
                for (int i = 0; i < expectedList.Count; i++)
                    AssertSame(expectedList[i], actualList[i], path + "[" + i + "]");
                return;
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.CanRead && property.CanWrite)
                    AssertSame(property.GetValue(expected), property.GetValue(actual), path + "." + property.Name);
            }
        }
    }
}
