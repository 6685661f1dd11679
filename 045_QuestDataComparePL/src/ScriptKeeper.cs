using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.PL
{
	/// <summary>
	/// Класс, содержащий хранилище информации о скрипте и индексах выполнения команд скрипта.
	/// </summary>
	public class ScriptKeeper
	{
		/// <summary>
		/// Script text goes to one stream; in the two writing modes, statement start offsets go to
		/// a separate stream as 8-byte Int64 values.
		/// </summary>
		private OverflowSafeStream fsScriptFile;
		private OverflowSafeStream fsStatePositions;

		/// <summary>
		/// Имя файла скрипта
		/// </summary>
		private string m_scriptFilename;
		/// <summary>
		/// Имя файла с позициями состояний
		/// </summary>
		private string m_scriptPositionsFilename;
		/// <summary>
		/// Писатель скрипта
		/// </summary>
		private ScriptWriter m_scriptWriter;
		/// <summary>
		/// Писатель позиций состояний
		/// </summary>
		private BinaryWriter bwStatePositions;
		/// <summary>
		/// Читатель позиций состояний
		/// </summary>
		private BinaryReader brStatePositions;

		/// <summary>
		/// Признак использования для строения скрипта.
		/// </summary>
		private bool m_useByGenerateScript;

		/// <summary>
		/// Признак использования для автоматического выполнения скрипта
		/// </summary>
		private bool m_useByAutomation;

		/// <summary>
		/// Количество правил
		/// </summary>
		private int m_statementCount;

		/// <summary>
		/// Размер скрипта в памяти
		/// </summary>
		private long m_scriptSizeInMemory;

		/// <summary>
		/// Предыдущая позиция в памяти
		/// </summary>
		private long m_prevPosition;


		/// <summary>
		/// Количество байт для загрузки в память
		/// </summary>
		private int m_bytesToLoad;


		private readonly System.Text.Encoding ENCODING;

		/// <summary>
		/// Size of one Int64 entry in the positions file; the offset of entry N is 8*N.
		/// </summary>
		private const int POSITION_FIELD_SIZE = 8;

        /// <summary>
        /// скрипт может быть предварительно загружен в память в
        /// случае когда его размер больше m_byteToLoad;
        /// </summary>
        private int m_positionToLoad = -1;
        /// <summary>
        /// количество строчек для вначале для предварительной загрузки
        /// </summary>
        private int m_statementsToBeLoaded;

		/// <summary>
		/// Конструктор - вызывается при автоматическом выполнении скрипта
		/// </summary>
        public ScriptKeeper(Stream stream, Encoding streamEncoding, string tempFolder)
		{
			this.ENCODING = streamEncoding;
			m_useByAutomation = true;
            
            this.fsScriptFile = new OverflowSafeStream(stream, null);
			this.m_scriptWriter = new ScriptWriter(fsScriptFile, streamEncoding);
			m_scriptPositionsFilename = tempFolder + @"\automation_script_pos.tmp";
			fsStatePositions = new OverflowSafeStream(m_scriptPositionsFilename, FileMode.Create, null);
			bwStatePositions = new BinaryWriter(fsStatePositions);
		}

		/// <summary>
		/// Конструктор - вызывается при построении скрипта
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="maxBytesToLoadInMemory"></param>
        public ScriptKeeper(Stream stream, Encoding streamEncoding ,int maxBytesToLoadInMemory)
		{
			this.ENCODING = streamEncoding;
			m_useByGenerateScript = true;
            this.fsScriptFile = new OverflowSafeStream(stream, null);
            this.m_scriptWriter = new ScriptWriter(fsScriptFile, streamEncoding);
            m_bytesToLoad = maxBytesToLoadInMemory;
        }
		/// <summary>
		/// Конструктор - вызывается при заполнении состояний, когда обрешается к файлу на диске напрямую и строит состояния.
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="tempFolderPath"></param>
		public ScriptKeeper(string filename, string tempFolderPath, ConfirmRetryHandler retryHandler)
		{
			this.m_scriptFilename = filename;
			m_scriptPositionsFilename = tempFolderPath + @"\script_pos.tmp";
			ENCODING = System.Text.Encoding.UTF8;
			// The filename must contain a path separator, otherwise Substring gets -1 and throws.
			string path = filename.Substring(0, filename.LastIndexOfAny(new[] { '\\', '/' }));
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);

            try
            {
                this.fsScriptFile = new OverflowSafeStream(filename, FileMode.Create, retryHandler);
                byte[] preamble = ENCODING.GetPreamble();
                this.fsScriptFile.Write(preamble, 0, preamble.Length);
            }
            catch (ProgressCancelException)
            {
                // On cancel the streams are closed before rethrowing, so no file handles stay
                // open.
                this.closeStreams();
                throw;
            }

			this.m_scriptWriter = new ScriptWriter(fsScriptFile, ENCODING);
			fsStatePositions = new OverflowSafeStream(m_scriptPositionsFilename, FileMode.Create, retryHandler);
			bwStatePositions = new BinaryWriter(fsStatePositions);
		}

		/// <summary>
		/// Запись набора команд в скрипт
		/// </summary>
		/// <param name="statements"></param>
		public void WriteStatements(List<string> statements)
		{
			foreach (string statement in statements)
			{
				this.WriteStatement(statement);
			}
		}

		/// <summary>
		/// Запись команды в скрипт - используется при построении скрипта
		/// </summary>
		public void WriteStatement(string statement)
		{
			// The position is recorded before the text, so each entry marks where its statement
			// starts.
			writeStatement(false);
			Write(statement);
		}

		/// <summary>
		/// Запись команды транзакции в скрипт - используется при построении скрипта
		/// </summary>
		public void WriteTransactionStatement(string statement)
		{
			writeStatement(true);
			Write(statement);
		}

		/// <summary>
		/// Запись позиции в файл позиций состояний - используется автоматом
		/// </summary>
		public void WriteStatement()
		{
			writeStatement(false);
		}

		public void WriteFormat(string pattern, params object[] args)
		{
			string value = string.Format(pattern, args);
			Write(value);
		}

		public void Write(string value)
		{
            try
            {
                m_scriptWriter.Write(value);
            }
            catch (ProgressCancelException)
            {
                this.closeStreams();
                throw;
            }
        }

		public void Write(byte[] value)
		{
			Write(value, 0, value.Length);
		}

        public void Write(byte[] value, int offset, int count)
        {
            try
            {
                m_scriptWriter.Write(value, offset, count);
            }
            catch (ProgressCancelException)
            {
                this.closeStreams();
                throw;
            }
        }
		/// <summary>
		/// Every statement-start call increments the statement count, whatever the mode.
		/// </summary>
		private void writeStatement(bool isTransactionStatement)
		{
			if (m_useByGenerateScript)
			{
                // capture the first statement after the threshold
                if (m_positionToLoad < 0 
                    && this.fsScriptFile.Position > m_bytesToLoad)
                {
                    // Cast to int, so the offset must stay under 2 GB.
                    m_positionToLoad = (int)this.fsScriptFile.Position;
                    m_statementsToBeLoaded = m_statementCount;
                }
				m_statementCount ++;
			}
			else
			{
				//оператор транзакции отмечается отрицательной позицией в файле
                long position = isTransactionStatement ? -fsScriptFile.Position : fsScriptFile.Position;

                try
                {
                    bwStatePositions.Write(position);
                }
                catch (ProgressCancelException)
                {
                    this.closeStreams();
                    throw;
                }

                // Estimates two bytes per byte written, matching the UTF-16 size of strings; 100
                // bytes written adds 200.
                m_scriptSizeInMemory += (fsScriptFile.Position - m_prevPosition) * 2;
				m_prevPosition = fsScriptFile.Position;

				m_statementCount ++;
			}
		}

		/// <summary>
		/// Выдача текста скрипта в строке
		/// </summary>
		/// <returns></returns>
        public string GetText()
		{
            // Integer division by 1 MB, so a script under 1 MB needs no memory check;
            // MemoryFailPoint throws InsufficientMemoryException when memory is short.
            int requiredMemory = (int)this.GetScriptFileSize() / 1048576;
            if( requiredMemory > 0)
            using (new System.Runtime.MemoryFailPoint(requiredMemory))
            {
				return getText();
            }
            else
                return getText();
        }
		private string getText()
		{
			if (File.Exists(m_scriptFilename))
			{
				if (!this.fsScriptFile.CanRead)
					this.fsScriptFile = new OverflowSafeStream(m_scriptFilename, FileMode.Open, FileAccess.Read);
				// Capped at int.MaxValue; halved back to a rough character count.
				int size = (m_scriptSizeInMemory > int.MaxValue) ? int.MaxValue : (int)m_scriptSizeInMemory;
				int capacity = size / 2;
				StringBuilder sb = new StringBuilder(capacity);
                readString(fsScriptFile, sb);
                
				return sb.ToString();
			}
			else return string.Empty;
		}

        private void readString(Stream textFile, StringBuilder sb)
        {
            // Skips the preamble so the BOM is not decoded into the text.
            readString(textFile, ENCODING.GetPreamble().Length, textFile.Length, sb);
        }

        private void readString(Stream textFile, long startPosition, long bytesToRead, StringBuilder sb)
        {
		    // read the text
			// sb.Append must work in a maximum of 4Kb intervals
			// otherwise a memory overflow occurs for large text files

			long bytesRead = 0;
			const int bufferSize = 4096;
			byte[] buffer = new byte[bufferSize];
            // A single Decoder carries state across chunks, so a multibyte character split at a 4
            // KB boundary is still decoded correctly.
            char[] chars = new char[this.ENCODING.GetMaxCharCount(buffer.Length)];
            
			textFile.Seek(startPosition, SeekOrigin.Begin);
            Decoder decoder = ENCODING.GetDecoder();
			while (true)
			{
                // Stops when the byte limit is reached (count becomes 0, so read returns 0) or at
                // end of stream.
                int count = (int)Math.Min(buffer.Length, bytesToRead - bytesRead);
				int read = textFile.Read(buffer, 0, count);
				if (read == 0)
					break;
				bytesRead += read;
				int charsConverted = decoder.GetChars(buffer, 0, read, chars, 0);
				sb.Append(chars, 0, charsConverted);
			}
        }

		/// <summary>
		/// Выдача блока скрипта в строке
		/// </summary>
		/// <param name="index">Порядковый номер блока</param>
		/// <returns></returns>
		public string GetBlock(int index, out bool isTransactionStatement)
		{
			isTransactionStatement = false;

			//открыть поток для получения блоков команд
			if (!this.fsScriptFile.CanRead)
			{
				// The caller's stream cannot be reopened by name in automation mode.
				if (m_useByAutomation)
					throw new NotSupportedException("Script execution can't be done as script stream does not support reading.");
				else this.fsScriptFile = new OverflowSafeStream(m_scriptFilename, FileMode.Open, FileAccess.Read);
			}

			//открыть файл состояний, если требуется
			if (!fsStatePositions.CanRead)
			{
				fsStatePositions = new OverflowSafeStream(m_scriptPositionsFilename, FileMode.Open, FileAccess.Read);
				brStatePositions = new BinaryReader(fsStatePositions);
			}

			// Смещаемся на начало блока состояния
			long pos = (long)POSITION_FIELD_SIZE * index;

			// Если смещение за концом файла, вернуть null
			if (pos >= brStatePositions.BaseStream.Length)
				return null;

			brStatePositions.BaseStream.Seek(pos, SeekOrigin.Begin);

			// Читаем начальную позицию блока состояния
			long posBegin = brStatePositions.ReadInt64();
			isTransactionStatement = (posBegin < 0);
			posBegin = Math.Abs(posBegin);
			long posEnd;
			try
			{
				// Читаем конечную позицию блока состояния
				posEnd = Math.Abs(brStatePositions.ReadInt64());
			}
			catch(EndOfStreamException)
			{// exception - end of stream, read to the end
				posEnd = this.fsScriptFile.Length;
			}

			// если индекс выходит за количество состояний или
			// если файл состояний не полный - вернуть null
			if (index >= this.m_statementCount || this.fsScriptFile.Length < posEnd)
				return null;
			else
			{
				// Читаем блок состояния из потока
				int bytesCount = (int)(posEnd - posBegin);

                StringBuilder sb = new StringBuilder();
                readString(this.fsScriptFile, posBegin, bytesCount, sb);

                return sb.ToString();
			}
		}
        /// <summary>
        /// Gets the length of the script file.
        /// </summary>
        /// <returns></returns>
        public long GetScriptFileSize()
        {
            // Falls back to the file on disk when the stream cannot seek, which needs a script
            // filename.
            if (this.fsScriptFile.CanSeek)
                return this.fsScriptFile.Length;
            else
            {
                FileInfo f = new FileInfo(this.m_scriptFilename);
                return f.Length;
            }
        } 
		private void closeStreams()
		{
			try{if (fsScriptFile != null)fsScriptFile.Close();}
			catch(System.IO.IOException){}

			try{if (fsStatePositions != null)fsStatePositions.Close();}
			catch(System.IO.IOException){}
		}

		/// <summary>Закрытие файла скрипта после его построения.</summary>
		public void CloseScriptFile()
		{
			// Generate mode leaves the caller's stream open.
			if (m_useByGenerateScript)
				return;

			if (!m_useByAutomation && fsScriptFile != null)
			{
				try{fsScriptFile.Close();}
				catch(System.IO.IOException){}
			}

			if (fsStatePositions != null)
			{
				try{fsStatePositions.Close();}
				catch(System.IO.IOException){}
			}
		}

		public static void DeleteScriptFile(string scriptFilePath)
		{
			if (System.IO.File.Exists(scriptFilePath))
			{
				try
				{
					System.IO.File.Delete(scriptFilePath);
				}
				catch(System.IO.IOException){}
			}
		}
		/// <summary>
		/// Each file is removed only if it exists; the stream is closed first, and IO errors are
		/// ignored.
		/// </summary>
		public void DeleteScriptFile(bool scriptFile, bool positionFile)
		{
			if (scriptFile)
				deleteScriptFile();

			if (positionFile)
				deleteScriptPositionsFile();
		}

		private void deleteScriptPositionsFile()
		{
			if (System.IO.File.Exists(m_scriptPositionsFilename))
			{
				try
				{
					if (fsStatePositions != null)
						fsStatePositions.Close();
				}
				catch(System.IO.IOException){}

				try
				{
					System.IO.File.Delete(m_scriptPositionsFilename);
				}
				catch(System.IO.IOException){}
			}
		}

		private void deleteScriptFile()
		{
			if (System.IO.File.Exists(m_scriptFilename))
			{
				try
				{
					if (fsScriptFile != null)
						fsScriptFile.Close();
				}
				catch(System.IO.IOException){}

				try
				{
					System.IO.File.Delete(m_scriptFilename);
				}
				catch(System.IO.IOException){}
			}
		}

		/// <summary>Имя файла скрипта</summary>
		public string ScriptFilename
		{
			get	{return m_scriptFilename;}
		}
		/// <summary>Признак использования для строения скрипта</summary>
		public bool IsUsedByGenerateScript
		{
			get { return m_useByGenerateScript;}
		}
		/// <summary>Количество блоков</summary>
		public int StatementCount
		{
			get {return m_statementCount;}
		}
		/// <summary>Размер скрипта в памяти</summary>
		public long ScriptSizeInMemory
		{
			get { return m_scriptSizeInMemory;}
		}

        public int PositionToLoad
        {
            get { return m_positionToLoad; }
        }
        public int StatementsToBeLoaded
        {
            get { return m_statementsToBeLoaded; }
        }
	}
}
