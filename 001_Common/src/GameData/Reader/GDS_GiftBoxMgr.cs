using System;
using System.Collections.Generic;
using System.IO;

namespace Common.GameData.Reader
{
    /// <summary>
    /// Holds gift box records keyed by ID. File and in-memory loads share one binary format and add
    /// into the same DataList.
    /// </summary>
    public class GDS_GiftBoxMgr : GDS_ManagerReader
    {
        public Dictionary<int, GDS_GiftBox> DataList = new Dictionary<int, GDS_GiftBox>();

        /// <summary>
        /// Opens with FileShare.None, so any other open handle counts as locked. The missing-folder
        /// and missing-file catches must stay above IOException, which is their base class;
        /// otherwise they would report "locked" and the wait loop would never end.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream fs = null;
            try
            {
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
            
            // Polls once a second with no retry limit, so the load blocks for as long as another
            // process holds the file.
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
            // record count. BinaryReader reads these little-endian.
            int dataType = reader.ReadInt16();

            // gds 확장자 파일이 아니경우
            if (dataType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");

            int dataVersion = reader.ReadInt16();

            // 버전은 확인해서 처리하도록 한다.
            if (dataVersion < 1)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            // A negative count reads no records. A count larger than the data ends in
            // EndOfStreamException.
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
        /// Each record is 12 bytes: int32 ID, float Timer, int32 Value. Field order must match the
        /// writer.
        /// </summary>
        private void ReadRecode(BinaryReader Reader)
        {
            GDS_GiftBox giftBox = new GDS_GiftBox();

            /// 레코드 읽기
            giftBox.ID = Reader.ReadInt32();
			giftBox.Timer = Reader.ReadSingle();
			giftBox.Value = Reader.ReadInt32();


            // DataList is never cleared, so a repeated ID throws, whether it appears within one
            // file or on a second load. Records added before the throw stay in the list.
            if (DataList.ContainsKey(giftBox.ID))
                throw new Exception(string.Format("already exist key[{0}]", giftBox.ID));
            
            /// 데이터 셋
            DataList.Add(giftBox.ID, giftBox);
        }
    }
}
