/*
 * Builds binary tables in memory and feeds them to GameDataMgr through MemoryLoader, keyed by
 * resource name. Each table is a header (short type, short version, int row count) followed by
 * rows in the column order each reader expects. AllTables provides every table the manager loads;
 * single tests remove one, write one to a file, or break a header or key to check the failure
 * paths. Lookups are then checked, including how they answer past the last row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Common.GameData;
using Common.GameData.Reader;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tables go through GameDataMgr and the readers as the game joins them: an
    /// IGameDataLoader hands each table's bytes to its reader.
    /// </summary>
    public class GameDataTests
    {
        /// <summary>
        /// Unknown names return false, which GameDataMgr takes as a missing table; known ones are
        /// parsed by the reader from the stored bytes.
        /// </summary>
        class MemoryLoader : IGameDataLoader
        {
            public Dictionary<string, byte[]> Tables = new Dictionary<string, byte[]>();

            public bool LoadManager(GDS_ManagerReader reader, string resFile)
            {
                if (!Tables.ContainsKey(resFile))
                    return false;
                reader.LoadDataFromMemory(Tables[resFile]);
                return true;
            }
        }

        /// <summary>
        /// Writes the header every reader here accepts by default, then count and the rows. A test
        /// overrides type or version to see it refused.
        /// </summary>
        static byte[] Table(int count, Action<BinaryWriter> rows, short type = 5098, short version = 1)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(type);
            writer.Write(version);
            writer.Write(count);
            rows(writer);
            return stream.ToArray();
        }

        static void Skin(BinaryWriter w, int id, string name, GDE_RewardType type, int param)
        {
            // Row layout: id, name, reward type as a short, reward parameter, then an image path.
            // For example, Icp3 gets ImagePath "Icp3_Img".
            w.Write(id); w.Write(name); w.Write((short)type); w.Write(param); w.Write(name + "_Img");
        }

        static void Stage(BinaryWriter w, int id, int stage, int clear, float speed)
        {
            // Row layout: id, stage, clear parameter, a fixed 1.5, comet speed, then five floats
            // 0, 10, 20, 30 and 40.
            w.Write(id); w.Write(stage); w.Write(clear); w.Write(1.5f); w.Write(speed);
            for (int i = 0; i < 5; i++) w.Write(10f * i);
        }

        static MemoryLoader AllTables()
        {
            MemoryLoader loader = new MemoryLoader();
            loader.Tables["UserGrade"] = Table(3, w =>
            {
                // Five ints per row, then the animal name. Column 2 is read as IQ and column 3 as
                // grade, while columns 4 and 5 bound the score band. A score of 1000 gets row 1's
                // grade 4 and 999 gets row 0's IQ of 80, so a shared boundary belongs to the
                // higher band.
                foreach (int[] r in new[] { new[] { 0, 80, 5, 0, 1000 }, new[] { 1, 100, 4, 1000, 5000 }, new[] { 2, 140, 1, 5000, 100000 } })
                {
                    foreach (int v in r) w.Write(v);
                    w.Write("Animal" + r[0]);
                }
            });
            loader.Tables["NormalMode"] = Table(2, w => { Stage(w, 0, 1, 10, 100f); Stage(w, 1, 2, 20, 150f); });
            loader.Tables["ChallengeMode"] = Table(2, w =>
            {
                foreach (GDE_ChallengeType t in new[] { GDE_ChallengeType.A, GDE_ChallengeType.B })
                {
                    // One stage per challenge type, A and B only, with a COMBO clear and a clear
                    // parameter of 15 times the type's value.
                    w.Write((int)t); w.Write(1); w.Write((short)t); w.Write((short)GDE_ClearType.COMBO); w.Write(15 * (int)t);
                    w.Write(true); w.Write(2); w.Write(1f); w.Write(120f);
                    for (int i = 0; i < 5; i++) w.Write(0f);
                }
            });
            loader.Tables["SpaceShip"] = Table(2, w => { Skin(w, 1, "Ship1", GDE_RewardType.Default, 0); Skin(w, 2, "Ship2", GDE_RewardType.Star, 300); });
            loader.Tables["LaserBeam"] = Table(1, w => Skin(w, 1, "Beam1", GDE_RewardType.Default, 0));
            loader.Tables["Interceptor"] = Table(3, w => { for (int i = 1; i <= 3; i++) Skin(w, i, "Icp" + i, GDE_RewardType.Day, i); });
            loader.Tables["CometScore"] = Table(2, w => { w.Write((short)GDE_CometType.Normal); w.Write(100); w.Write((short)GDE_CometType.Strong); w.Write(250); });
            // Rows 0, 1 and 2 give 0, 5 and 10. A combo of 7 is past the table and is answered by
            // the last row's 10.
            loader.Tables["ComboScore"] = Table(3, w => { for (int i = 0; i < 3; i++) { w.Write(i); w.Write(5f * i); } });
            // Rows of id, timer and value: (1, 30, 10) and (2, 60, 20).
            loader.Tables["GiftBox"] = Table(2, w => { w.Write(1); w.Write(30); w.Write(10); w.Write(2); w.Write(60); w.Write(20); });
            return loader;
        }

        [Fact]
        public void LoadsEveryTableAndAnswersTheLookups()
        {
            GameDataMgr data = new GameDataMgr(null, AllTables());

            Assert.True(data.LoadAllData());
            Assert.Equal(4, data.FindUserGrade(1000).Grade);
            Assert.Equal(80, data.FindUserGrade(999).IQ);
            // Past every band the row keyed by the row count minus one answers.
            Assert.Equal("Animal2", data.FindUserGrade(200000).Animal);
            Assert.Equal(20, data.FindNormalMode(2).ClearParam);
            // A stage past the table answers with the last stage's speed of 150.
            Assert.Equal(150f, data.FindNormalMode(9).CometSpeed);
            Assert.Equal(30, data.FindChallengeMode(1, GDE_ChallengeType.B).ClearParam);
            Assert.Null(data.FindChallengeMode(1, GDE_ChallengeType.C));
            Assert.Equal(60f, data.FindGiftBox(2).Timer);
            Assert.Null(data.FindGiftBox(3));
            Assert.Equal(250, data.FindCometScore(GDE_CometType.Strong));
            Assert.Equal(5f, data.FindComboScore(1));
            Assert.Equal(10f, data.FindComboScore(7));
            Assert.Equal(GDE_RewardType.Star, data.FindSpaceShip(2).RewardType);
            Assert.Equal("Icp3_Img", data.FindInterceptor(3).ImagePath);
            Assert.Null(data.FindLaserBeam(2));
            Assert.Equal(2, data.GetSpaceShipListCount());
            Assert.Equal(1, data.GetLaserBeamListCount());
            Assert.Equal(3, data.GetInterceptorListCount());
            Assert.Equal(2, data.GetGiftBoxCount());
        }

        [Fact]
        public void LoadStopsAtTheFirstMissingTable()
        {
            MemoryLoader loader = AllTables();
            loader.Tables.Remove("SpaceShip");
            GameDataMgr data = new GameDataMgr(null, loader);

            Assert.False(data.LoadAllData());
            // Tables loaded before the missing one still answer, LaserBeam after it is empty, and
            // a null loader fails outright.
            Assert.Equal(20, data.FindNormalMode(2).ClearParam);
            Assert.Equal(0, data.GetLaserBeamListCount());
            Assert.False(new GameDataMgr(null, null).LoadAllData());
        }

        [Fact]
        public void LoadsATableFromAFile()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, AllTables().Tables["GiftBox"]);
            GDS_GiftBoxMgr reader = new GDS_GiftBoxMgr();

            reader.LoadDataFile(path);
            File.Delete(path);

            // Key 2 holds the value 20. Once the file is deleted, loading it again throws
            // FileNotFoundException.
            Assert.Equal(20, reader.DataList[2].Value);
            Assert.Throws<FileNotFoundException>(() => reader.LoadDataFile(path));
        }

        [Fact]
        public void RefusesAWrongHeaderALowVersionAndARepeatedKey()
        {
            // A combo row is an int key followed by a float.
            Action<BinaryWriter> row = w => { w.Write(0); w.Write(1.5f); };

            Assert.Throws<NotMatchedDataTypeException>(() => new GDS_ComboScoreMgr().LoadDataFromMemory(Table(1, row, type: 5097)));
            Assert.Throws<NotMatchedVersionException>(() => new GDS_ComboScoreMgr().LoadDataFromMemory(Table(1, row, version: 0)));

            GDS_ComboScoreMgr repeated = new GDS_ComboScoreMgr();
            // Three rows keyed 0: the second is refused with the message checked below, and only
            // the first row stays.
            Exception e = Assert.Throws<Exception>(() => repeated.LoadDataFromMemory(Table(3, w => { row(w); row(w); row(w); })));
            Assert.Contains("already exist key[0]", e.Message);
            Assert.Single(repeated.DataList);
        }
    }
}
