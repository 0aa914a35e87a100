using System;
using System.Collections.Generic;
using System.IO;

namespace Common.GameData.Reader
{
    /// <summary>
    /// Holds spaceship records keyed by ID. File and in-memory loads share one binary format and
    /// add into the same DataList.
    /// </summary>
    public class GDS_SpaceShipMgr : GDS_ManagerReader
    {
        public Dictionary<int, GDS_SpaceShip> DataList = new Dictionary<int, GDS_SpaceShip>();

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream fs = null;
            try
            {
                // Opens with FileShare.None, so any other open handle counts as locked. The
                // missing-folder and missing-file catches must stay above IOException, which is
                // their base class.
                fs = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (DirectoryNotFoundException e)
            {
                throw e; /// 폴더가 잘못된 경우
            }
            catch (FileNotFoundException e)
            {
                throw e; /// 파일이 없는 경우
            }
            catch (IOException)
            {
                // 파일이 사용중인 경우
                return true;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return false;
        }

        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo fInfo = new FileInfo(DataFilePath); /// FileInfo생성.
            
            // Polls once a second with no retry limit, so the load blocks while the file stays in
            // use.
            while(true)
            {
                if (IsFileLocked(fInfo))
                {
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }

                break;
            }

            BinaryReader reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open));
            
            // Header: int16 type tag (must be 5098), int16 version (must be at least 1), int32
            // record count.
            int dataType = reader.ReadInt16();

            // gds 확장자 파일이 아니경우
            if (dataType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");

            int dataVersion = reader.ReadInt16();

            // 버전은 확인해서 처리하도록 한다.
            if (dataVersion < 1)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int cnt = reader.ReadInt32();

            for (int i = 0; i < cnt; i++)
            {
                ReadRecode(reader);
            }

            reader.Close();
        }

        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));

            int dataType = reader.ReadInt16();

            // gds 확장자 파일이 아니경우
            if (dataType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");

            int dataVersion = reader.ReadInt16();

            // 버전은 확인해서 처리하도록 한다.
            if (dataVersion < 1)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int cnt = reader.ReadInt32();

            for (int i = 0; i < cnt; i++)
            {
                ReadRecode(reader);
            }

            reader.Close();
        }

        /// <summary>
        /// Record layout: int32 ID, length-prefixed string Name, int16 reward type, int32 Param,
        /// length-prefixed string ImagePath. Strings have variable length, so one misread field
        /// shifts every later record.
        /// </summary>
        private void ReadRecode(BinaryReader Reader)
        {
            GDS_SpaceShip spaceship = new GDS_SpaceShip();

            /// 레코드 읽기
			spaceship.ID = Reader.ReadInt32();
			spaceship.Name = Reader.ReadString();
			// The cast is not range-checked; a number outside GDE_RewardType is kept as-is.
			spaceship.RewardType = (GDE_RewardType)Reader.ReadInt16();
			spaceship.Param = Reader.ReadInt32();
			spaceship.ImagePath = Reader.ReadString();

            // DataList is never cleared, so a repeated ID throws, including on a second load.
            if (DataList.ContainsKey(spaceship.ID))
                throw new Exception(string.Format("already exist key[{0}]", spaceship.ID));
            
            /// 데이터 셋
            DataList.Add(spaceship.ID, spaceship);
        }
    }
}
