/*
 * Reads binary game-data tables into per-table dictionaries, each keyed by one column of its
 * records. Every table class shares one file format: an Int16 type tag that must equal 5098, an
 * Int16 version no lower than GDS_CONST.MinDataVersion, an Int32 record count, then that many
 * records read field by field with BinaryReader, which reads little-endian with length-prefixed
 * strings. Each class can load from a path, waiting in one-second steps while IsFileLocked reports
 * the file busy, or from a byte array. Both paths end in the class's ReadRecord, which rejects a
 * repeated key. GameDataMgr holds one instance per table and queries DataList after loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Common.GameData.Reader
{
    /// <summary>
    /// Holds the constants for the readers; the header checks below compare the file version
    /// against MinDataVersion.
    /// </summary>
    public class GDS_CONST
    {
        /// <summary>
        /// A header version below 1 fails with NotMatchedVersionException, while 1 and any higher
        /// value pass. The same record layout is read whatever the version, so a changed layout has
        /// to be handled inside ReadRecord itself.
        /// </summary>
        public const int MinDataVersion = 1;    // 최소 데이터 버젼
        public const int ReaderType = 1;        // 리더 타입
    }

    /// <summary>
    /// 잘못된 데이터 체크용 예외처리
    /// </summary>
    public class NotMatchedDataTypeException : Exception
    {
        /// <summary>
        /// The readers throw this, using the message constructor, when a table's leading Int16 is
        /// not 5098. The message is fixed text and does not name the table that failed.
        /// </summary>
        public NotMatchedDataTypeException() { }
        public NotMatchedDataTypeException(string message) : base(message) { }
        public NotMatchedDataTypeException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// 잘못된 버젼체크용 예외처리
    /// </summary>
    public class NotMatchedVersionException : Exception
    {
        /// <summary>
        /// The readers throw this when the header version is below GDS_CONST.MinDataVersion, for
        /// example 0. A version above it is not rejected.
        /// </summary>
        public NotMatchedVersionException() { }
        public NotMatchedVersionException(string message) : base(message) { }
        public NotMatchedVersionException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// GameDataMgr passes instances of this type to its loader. Both methods are empty here, so a
    /// subclass that overrides neither loads nothing. Each table class below overrides both and
    /// repeats the header logic.
    /// </summary>
    public class GDS_ManagerReader
    {
        public virtual void LoadDataFile(string DataFilePath) { }
        public virtual void LoadDataFromMemory(byte[] bytes) { }
    }

    /// <summary>
    /// The normal-mode stage table, keyed by ID. Each record is 40 bytes: three Int32 values, then
    /// seven Single values. A file with three records is therefore the 8 header bytes plus 120.
    /// </summary>
    public class GDS_NormalModeMgr : GDS_ManagerReader
    {
        /// <summary>
        /// Filled in file order and not cleared by any load, so a second load into the same
        /// instance throws at the first ID already present. GameDataMgr.FindNormalMode falls back
        /// to key Count - 1 when no stage matches, so that key must exist.
        /// </summary>
        public Dictionary<int, GDS_NormalMode> DataList = new Dictionary<int, GDS_NormalMode>();

        /// <summary>
        /// Probes the file by opening it for reading with FileShare.None. If any other handle is
        /// open on it, even one that only reads, the open fails with IOException and this returns
        /// true. When the open succeeds, finally closes the probe and the method returns false.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                // DirectoryNotFoundException and FileNotFoundException both derive from
                // IOException. These catches must stay above the IOException catch; otherwise a
                // missing file would read as locked and LoadDataFile would wait forever.
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                // This block runs on every exit, including the rethrows. The stream is non-null
                // only after a successful open, so the probe never leaves the file held.
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the table from a path. It loops until IsFileLocked reports the file free, reads
        /// the header and all records in one pass, then leaves the loop with break. A bad tag, a
        /// bad version, a short file or a duplicate key propagates out of the loop; only the lock
        /// is retried.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    // The wait has no cap: for as long as another handle stays open, the calling
                    // thread sleeps a second and probes again. A load on a game-loop or UI thread
                    // stalls for that whole time.
                    Thread.Sleep(1000);
                    continue;
                }

                // Opened for reading alone, so a read-only file loads; the using closes it on a
                // failed check too.
                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                // The tag is the first thing read, so a file whose first two bytes differ is
                // rejected before the version or the count is read.
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                // The version is a signed Int16, so a stored value with the high bit set reads as
                // negative and is rejected like 0.
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                // A count of zero or below skips the loop and leaves DataList unchanged. A count
                // larger than the records present ends in EndOfStreamException, and the records
                // read before that point stay in DataList.
                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                // Closing here releases the file before break. The using declaration still
                // disposes the reader if any read or check above throws.
                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Runs the same header checks and record parsing as LoadDataFile, but over a MemoryStream
        /// on the given array, with no lock wait. A null array throws from the MemoryStream
        /// constructor.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            // The reader's position after the last record is not checked, so any trailing bytes in
            // the array are ignored.
            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads one record in the file's exact field order; this order is the layout. Inserting,
        /// removing or reordering a read shifts every later field and every later record.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_NormalMode tableRead = new GDS_NormalMode();

            tableRead.ID = Reader.ReadInt32();
            tableRead.Stage = Reader.ReadInt32();
            tableRead.ClearParam = Reader.ReadInt32();
            tableRead.RespawnTime = Reader.ReadSingle();
            tableRead.CometSpeed = Reader.ReadSingle();
            tableRead.MultiProb = Reader.ReadSingle();
            tableRead.HiddenProb = Reader.ReadSingle();
            tableRead.RotateProb = Reader.ReadSingle();
            tableRead.StrongProb = Reader.ReadSingle();
            tableRead.ReverseProb = Reader.ReadSingle();

            // A repeated ID throws a plain Exception after the earlier records were added, which
            // leaves the table partly filled.
            if (DataList.ContainsKey(tableRead.ID))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.ID));
            DataList.Add(tableRead.ID, tableRead);
        }
    }

    /// <summary>
    /// The challenge-mode stage table, keyed by ID. Each record is 49 bytes: Int32 ID and Stage,
    /// two Int16 enum codes, Int32 ClearParam, a one-byte bool, Int32 ReversCount and seven Single
    /// values.
    /// </summary>
    public class GDS_ChallengeModeMgr : GDS_ManagerReader
    {
        /// <summary>
        /// GameDataMgr.FindChallengeMode filters this table by Stage and ChallengeType with
        /// SingleOrDefault. Two records that share both values make that lookup throw
        /// InvalidOperationException, even though their IDs are distinct here.
        /// </summary>
        public Dictionary<int, GDS_ChallengeMode> DataList = new Dictionary<int, GDS_ChallengeMode>();

        /// <summary>
        /// Uses the same lock probe as the other table classes; the LoadDataFile below calls this
        /// class's own version.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // Opening for reading with no sharing also fails while another process has the
                // file open only for reading, which also counts as locked.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Uses the same wait-then-read sequence as the normal-mode loader. The record loop calls
        /// this class's ReadRecord, so only the per-record layout differs.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    continue;
                }

                // Opens for reading with no sharing, like the other readers.
                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                // The break is the only normal way out of the loop; it is reached only after every
                // record was read and added.
                break;
            }

        }
        /// <summary>
        /// Parses a challenge table from memory, with the same header rules as the file path.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            // An array shorter than the 8 header bytes throws EndOfStreamException before any
            // check runs.
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads one challenge record. The two Int16 fields and the single bool byte make this
        /// layout 49 bytes instead of a multiple of four, so every field must keep its exact width.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_ChallengeMode tableRead = new GDS_ChallengeMode();

            tableRead.ID = Reader.ReadInt32();
            tableRead.Stage = Reader.ReadInt32();
            // Both enum codes are stored as Int16 and cast with no range check. A code with no
            // named member still loads as that numeric enum value.
            tableRead.ChallengeType = (GDE_ChallengeType)Reader.ReadInt16();
            tableRead.ClearType = (GDE_ClearType)Reader.ReadInt16();
            tableRead.ClearParam = Reader.ReadInt32();
            // ReadBoolean consumes one byte and treats any nonzero byte as true.
            tableRead.ReversAppear = Reader.ReadBoolean();
            tableRead.ReversCount = Reader.ReadInt32();
            tableRead.RespawnTime = Reader.ReadSingle();
            tableRead.CometSpeed = Reader.ReadSingle();
            tableRead.MultiProb = Reader.ReadSingle();
            tableRead.HiddenProb = Reader.ReadSingle();
            tableRead.RotateProb = Reader.ReadSingle();
            tableRead.StrongProb = Reader.ReadSingle();
            tableRead.ReverseProb = Reader.ReadSingle();

            // The key is ID alone; two challenge types on the same stage need distinct IDs.
            if (DataList.ContainsKey(tableRead.ID))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.ID));
            DataList.Add(tableRead.ID, tableRead);
        }
    }

    /// <summary>
    /// The score-band table, keyed by ID. Each record is five Int32 fields followed by the Animal
    /// string, so records vary in length and can only be read in sequence.
    /// </summary>
    public class GDS_UserGradeMgr : GDS_ManagerReader
    {
        /// <summary>
        /// FindUserGrade picks the record with MinScore &lt;= score &lt; MaxScore. For example,
        /// bands 0–100 and 100–200 place a score of 100 in the second band. Overlapping bands make
        /// its SingleOrDefault throw, and a score outside every band falls back to key Count - 1.
        /// </summary>
        public Dictionary<int, GDS_UserGrade> DataList = new Dictionary<int, GDS_UserGrade>();

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                // UnauthorizedAccessException is not an IOException, so a file without read
                // permission propagates from the probe instead of being treated as locked.
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the grade table from a path with the same lock wait and header checks.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    // Control returns to the top of the loop, and the file is probed again before
                    // any read.
                    continue;
                }

                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Parses the grade table from memory. Because the records hold strings, the array must
        /// contain each string's length prefix as well as its bytes.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads the fixed Int32 fields first, then the string, matching the order the data file
        /// stores them in.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_UserGrade tableRead = new GDS_UserGrade();

            tableRead.ID = Reader.ReadInt32();
            tableRead.IQ = Reader.ReadInt32();
            tableRead.Grade = Reader.ReadInt32();
            tableRead.MinScore = Reader.ReadInt32();
            tableRead.MaxScore = Reader.ReadInt32();
            // ReadString expects a 7-bit-encoded length prefix followed by that many UTF-8 bytes,
            // the format BinaryWriter.Write(string) produces. A prefix longer than the remaining
            // data throws EndOfStreamException.
            tableRead.Animal = Reader.ReadString();

            // Bands are keyed by ID only, so two rows may share a score range here and still load.
            if (DataList.ContainsKey(tableRead.ID))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.ID));
            DataList.Add(tableRead.ID, tableRead);
        }
    }

    /// <summary>
    /// The score-per-comet-type table, keyed by the enum value rather than by an ID. Each record is
    /// 6 bytes: an Int16 type code, then an Int32 score.
    /// </summary>
    public class GDS_CometScoreMgr : GDS_ManagerReader
    {
        /// <summary>
        /// FindCometScore returns 0 for a type missing from this dictionary, so a missing row
        /// scores nothing instead of throwing.
        /// </summary>
        public Dictionary<GDE_CometType, GDS_CometScore> DataList = new Dictionary<GDE_CometType, GDS_CometScore>();

        /// <summary>
        /// Uses the same lock probe as every table class here.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the comet score table from a path once the file is free.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    continue;
                }

                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Parses the comet score table from memory. With 6-byte records, a table of 4 rows is 8 +
        /// 24 = 32 bytes.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            // The count is read straight after the two Int16 header fields, so the records start
            // at byte 8.
            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads the type code before the score; swapping them would read the score's first two
        /// bytes as the type.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_CometScore tableRead = new GDS_CometScore();

            // The cast accepts any Int16, including values with no named comet type.
            tableRead.Type = (GDE_CometType)Reader.ReadInt16();
            tableRead.Score = Reader.ReadInt32();

            // The key is the type, so two rows with the same type code throw even when their
            // scores differ.
            if (DataList.ContainsKey(tableRead.Type))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.Type));
            DataList.Add(tableRead.Type, tableRead);
        }
    }

    /// <summary>
    /// 콤보 테이블 로딩
    /// </summary>
    public class GDS_ComboScoreMgr : GDS_ManagerReader
    {
        /// <summary>
        /// Keyed by the combo count of each record. FindComboScore returns the Prob of an exact
        /// match, otherwise the Prob under key DataList.Count - 1. For example, with rows for
        /// counts 1 through 5, Count is 5 and a combo of 9 reads the row for count 4.
        /// </summary>
        public Dictionary<int, GDS_ComboScore> DataList = new Dictionary<int, GDS_ComboScore>();

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the combo table from a path with the same lock wait.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    continue;
                }

                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Parses the combo table from memory. Each record is 8 bytes, so 5 rows make a 48-byte
        /// array.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads an Int32 combo count, then a Single probability.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_ComboScore tableRead = new GDS_ComboScore();

            tableRead.Count = Reader.ReadInt32();
            tableRead.Prob = Reader.ReadSingle();

            if (DataList.ContainsKey(tableRead.Count))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.Count));
            // The count doubles as the key, so each combo count may appear once.
            DataList.Add(tableRead.Count, tableRead);
        }
    }

    /// <summary>
    /// 보상 상자 테이블 로딩
    /// </summary>
    public class GDS_GiftBoxMgr : GDS_ManagerReader
    {
        /// <summary>
        /// Keyed by ID. FindGiftBox returns null for an unknown ID, and GetGiftBoxCount reports how
        /// many rows loaded.
        /// </summary>
        public Dictionary<int, GDS_GiftBox> DataList = new Dictionary<int, GDS_GiftBox>();

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the gift box table from a path with the same lock wait.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    continue;
                }

                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Parses the gift box table from memory. Its three 4-byte fields make each record 12
        /// bytes.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads ID, Timer and Value in that order.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_GiftBox tableRead = new GDS_GiftBox();

            tableRead.ID = Reader.ReadInt32();
            // The file stores Timer as a 4-byte integer, which is converted to the float field. A
            // period such as 2.5 therefore cannot come from the file, and the record stays 12
            // bytes.
            tableRead.Timer = Reader.ReadInt32();
            tableRead.Value = Reader.ReadInt32();

            // A repeated box ID throws, leaving the boxes read before it in DataList.
            if (DataList.ContainsKey(tableRead.ID))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.ID));
            DataList.Add(tableRead.ID, tableRead);
        }
    }

    /// <summary>
    /// 브론시스템 우주선 테이블 로딩
    /// </summary>
    public class GDS_SpaceShipMgr : GDS_ManagerReader
    {
        /// <summary>
        /// Keyed by ID. FindSpaceShip returns null for an unknown ID, and GetSpaceShipListCount
        /// returns the number of rows.
        /// </summary>
        public Dictionary<int, GDS_SpaceShip> DataList = new Dictionary<int, GDS_SpaceShip>();

        /// <summary>
        /// Uses the same lock probe; it returns true only while another handle is open on the file.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the space ship table from a path with the same lock wait.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    continue;
                }

                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Parses the space ship table from memory; the records are variable length because of
        /// their two strings.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Record order: Int32 ID, Name string, Int16 reward code, Int32 Param, ImagePath string.
        /// The laser beam and interceptor readers use this same order, but each reads its own file.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_SpaceShip tableRead = new GDS_SpaceShip();

            tableRead.ID = Reader.ReadInt32();
            // An empty name is stored as a single zero length byte and reads back as an empty
            // string.
            tableRead.Name = Reader.ReadString();
            // The reward code is cast from Int16 with no range check.
            tableRead.RewardType = (GDE_RewardType)Reader.ReadInt16();
            tableRead.Param = Reader.ReadInt32();
            tableRead.ImagePath = Reader.ReadString();

            if (DataList.ContainsKey(tableRead.ID))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.ID));
            DataList.Add(tableRead.ID, tableRead);
        }
    }

    /// <summary>
    /// 브론시스템 레이저 빔 테이블 로딩
    /// </summary>
    public class GDS_LaserBeamMgr : GDS_ManagerReader
    {
        /// <summary>
        /// Keyed by ID. FindLaserBeam returns null for an unknown ID, and GetLaserBeamListCount
        /// returns the number of rows.
        /// </summary>
        public Dictionary<int, GDS_LaserBeam> DataList = new Dictionary<int, GDS_LaserBeam>();

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the laser beam table from a path with the same lock wait.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    continue;
                }

                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Parses the laser beam table from memory.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads a laser beam record in the same field order as the space ship and interceptor
        /// records.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_LaserBeam tableRead = new GDS_LaserBeam();

            tableRead.ID = Reader.ReadInt32();
            tableRead.Name = Reader.ReadString();
            tableRead.RewardType = (GDE_RewardType)Reader.ReadInt16();
            tableRead.Param = Reader.ReadInt32();
            tableRead.ImagePath = Reader.ReadString();

            if (DataList.ContainsKey(tableRead.ID))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.ID));
            DataList.Add(tableRead.ID, tableRead);
        }
    }

    /// <summary>
    /// 브론시스템 인터셉터 테이블 로딩
    /// </summary>
    public class GDS_InterceptorMgr : GDS_ManagerReader
    {
        /// <summary>
        /// Keyed by ID. FindInterceptor returns null for an unknown ID, and GetInterceptorListCount
        /// returns the number of rows.
        /// </summary>
        public Dictionary<int, GDS_Interceptor> DataList = new Dictionary<int, GDS_Interceptor>();

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }

            catch (DirectoryNotFoundException)
            {
                throw;
            }

            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Loads the interceptor table from a path; GameDataMgr.LoadAllData reaches this table
        /// after the laser beam table.
        /// </summary>
        public override void LoadDataFile(string DataFilePath)
        {
            FileInfo file = new FileInfo(DataFilePath);
            while (true) // 파일이 다른 프로세스에 의해 사용중일 경우, 1초 후 재시도.
            {
                if (IsFileLocked(file))
                {
                    Thread.Sleep(1000);
                    continue;
                }

                using BinaryReader Reader = new BinaryReader(File.Open(DataFilePath, FileMode.Open, FileAccess.Read));

                // check data
                int ItemType = Reader.ReadInt16();
                if (ItemType != 5098)
                    throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
                // check Version
                int nVersion = Reader.ReadInt16();
                if (nVersion < GDS_CONST.MinDataVersion)
                    throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

                int ItemCount = Reader.ReadInt32();

                for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
                {
                    ReadRecord(Reader);
                }

                Reader.Close();

                break;
            }

        }
        /// <summary>
        /// Parses the interceptor table from memory.
        /// </summary>
        public override void LoadDataFromMemory(byte[] bytes)
        {
            BinaryReader Reader = new BinaryReader(new MemoryStream(bytes));

            int ItemType = Reader.ReadInt16();
            if (ItemType != 5098)
                throw new NotMatchedDataTypeException("데이터 타입이 맞지 않습니다.");
            // check Version
            int nVersion = Reader.ReadInt16();
            if (nVersion < GDS_CONST.MinDataVersion)
                throw new NotMatchedVersionException("데이터 버젼이 낮습니다");

            int ItemCount = Reader.ReadInt32();

            for (int nDataCntIdx = 0; nDataCntIdx < ItemCount; nDataCntIdx++)
            {
                ReadRecord(Reader);
            }

            Reader.Close();
        }
        /// <summary>
        /// Reads an interceptor record with the same layout as the other two tables: an ID, a name,
        /// a reward code, a parameter and an image path.
        /// </summary>
        private void ReadRecord(BinaryReader Reader)
        {
            GDS_Interceptor tableRead = new GDS_Interceptor();

            tableRead.ID = Reader.ReadInt32();
            tableRead.Name = Reader.ReadString();
            tableRead.RewardType = (GDE_RewardType)Reader.ReadInt16();
            tableRead.Param = Reader.ReadInt32();
            tableRead.ImagePath = Reader.ReadString();

            if (DataList.ContainsKey(tableRead.ID))
                throw new Exception(string.Format("already exist key[{0}]", tableRead.ID));
            // A repeated ID throws before Add, so the existing entry is never overwritten.
            DataList.Add(tableRead.ID, tableRead);
        }
    }
}
