using System;
using System.Collections.Generic;
using System.Threading;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using System.IO;
using System.Data;
using Microsoft.Win32;
using Quest.Toad.Grouping;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// Контроллер запуска операций отправки в Project Lucy.
	/// </summary>
	public abstract class ProjectLucyController
	{
		/// <summary>
		/// Начальная страница веб-сайта Project Lucy для регистрации пользователя.
		/// </summary>
		public const string ProjectLucySignUpPage = "https://www.uploadportal.example/Home/SignUp";
		/// <summary>
		/// Страница веб-сйта для редактирования параметров профиля пользователя.
		/// </summary>
		public const string ProjectLucyProfilePage = "https://www.uploadportal.example/Account/Settings";
		/// <summary>
		/// Главная страница веб-сайта.
		/// </summary>
		public const string ProjectLucyMainPage = "https://www.uploadportal.example";

		/// <summary>
		/// Страница Project Lucy с результатами коллекций для указанного соединения
		/// </summary>
		/// <param name="connectMediator">Соединение сервера.</param>
		/// <param name="lightPage">Признак упрощённого режима (без страницы входа).</param>
		/// <returns></returns>
		public static string ProjectLucyInstancePage(ConnectMediator connectMediator, bool lightPage)
		{
			string protocol = "www";
			// The light page passes the stored user token in the query string in place of the
			// sign-in page; both forms key the instance by host name.
			if (!lightPage)
				return string.Format("https://{0}.uploadportal.example/sql-server/lookup-instance?instanceName={1}", protocol, connectMediator.HostName);
			else
				return string.Format("https://{0}.uploadportal.example/sql-server/instances/lite?instanceName={1}&userToken={2}", protocol, connectMediator.HostName, ProjectLucySettings.Instance.UserToken);
		}

		/// <summary>
		/// Формирует скрипт сбора и получения данных.
		/// </summary>
		/// <param name="connection">Соединение с сервером. 
		/// Соединение определяет, какие данные собрать.</param>
		/// <param name="lastUpload">Старая дата последней выгрузки.</param>
		/// <returns>Клиентский или серверный скрипт.</returns>
		public static string GetCollectAndObtainDataScript(Connection connection, DateTime lastUpload)
		{
			string versionScript = connection.Scheme.ProjectLucyAdapter.GetVersionScript();
			string scriptVersion;
			using(IDataReader reader = connection.Query(versionScript))
			{
				// The version query must return a row with a script_name column; a DBNull value
				// there means the server version has no collecting script.
				reader.Read();
				object obj = reader["script_name"];
				if(obj is DBNull)
					throw new NotSupportedException("Version of this server is not supported.");
				scriptVersion = obj.ToString();
			}
			
			string collectingScript = connection.Scheme.ProjectLucyAdapter.GetCollectingScript(scriptVersion, lastUpload);
			// With no arguments, string.Format still parses braces in the script, so a lone brace
			// in it throws FormatException and doubled braces are collapsed.
			return string.Format(collectingScript);
		}

		/// <summary>
		/// Запускает коллекции метаданных баз данных и последующую выгрузку в Project Lucy.
		/// </summary>
		/// <param name="operationList">Заполненный список операций.</param>
		public void StartOperations(List<OperationInfo> operationList)
		{
			//Инициализируем переменные
			m_runningOperationsCount = 0;
			m_finishedOperationsCount = 0;
			IsAllOperationsEnded = false;
			m_operationList = operationList;
			//Запускаем операцию. Пошла...
			ThreadPool.QueueUserWorkItem(StartOperationsInternal);
		}

		/// <summary>
		/// Список запускаемых операций.
		/// </summary>
		protected List<OperationInfo> m_operationList;

		/// <summary>
		/// Runs on a pool thread so StartOperations returns at once; the list must not change while
		/// this loop enumerates it.
		/// </summary>
		private void StartOperationsInternal(object state)
		{
			foreach(OperationInfo item in m_operationList)
			{
				// The counter goes up before the wait, so the operation about to start counts
				// against the limit; with a limit of 3, the fourth waits until one ends.
				Interlocked.Increment(ref m_runningOperationsCount);

				//Если количество параллельных операций ограничено ParallelOperationsLimit, ждём
				while(ParallelOperationsLimit > 0 && Thread.VolatileRead(ref m_runningOperationsCount) > ParallelOperationsLimit)
				{
					Thread.Sleep(500);
				}
				
				// Subscribe before queuing, so an operation that ends quickly still decrements the
				// counter.
				item.OperationEnded += operationInfo_OperationEnded;
				//Запуск коллекции в отдельном потоке
				ThreadPool.QueueUserWorkItem(OperationStartCallback, item);
			}
		}

		/// <summary>
		/// Метод запуска операций.
		/// </summary>
		protected abstract WaitCallback OperationStartCallback
		{
			get;
		}

		private int m_runningOperationsCount;

		private int m_finishedOperationsCount;

		/// <summary>
		/// Can run on several threads at once; the counts go up via Interlocked, so exactly one
		/// caller sees the finished count equal the list size.
		/// </summary>
		private void operationInfo_OperationEnded(OperationInfo info)
		{
			Interlocked.Decrement(ref m_runningOperationsCount);
			int finishedCount = Interlocked.Increment(ref m_finishedOperationsCount);
			
			//Все операции завершились
			if(finishedCount == m_operationList.Count)
			{
				OnAllOperationsEnded();

				IsAllOperationsEnded = true;

				if(AllOperationsEnded != null)
				{
					// Results are combined as flags, so the overall result carries every outcome
					// that occurred in any operation.
					OperationResult result = OperationResult.Undefined;
					foreach(OperationInfo item in m_operationList)
						result |= item.Result;
					AllOperationsEnded(result);
				}
			}
		}

		/// <summary>
		/// Отменяет (прерывает) все выполняющиеся операции.
		/// </summary>
		public void CancelOperations()
		{
			foreach(OperationInfo item in m_operationList)
				item.Cancel();
		}

		/// <summary>
		/// Количество операций, выполняющихся одновременно. 0 - без ограничений.
		/// </summary>
		public int ParallelOperationsLimit
		{
			get; set;
		}

		/// <summary>
		/// Событие, возникающее после завершения всех операций (отправки предыдущей выгрузки и выгрузки новых данных).
		/// </summary>
		public event Action<OperationResult> AllOperationsEnded;

		/// <summary>
		/// Метод, вызываемый после завершения всех операций.
		/// </summary>
		protected virtual void OnAllOperationsEnded()
		{
		}

		/// <summary>
		/// Возвращает признак, говорящий о том, что все операции отправлены в Project Lucy.
		/// </summary>
		public bool IsAllOperationsEnded
		{
			get; private set;
		}

		private static Thread m_autoUploadThread;
		/// <summary>
		/// Starts set, so the loop does not block until InitAutoUpload turns auto upload off.
		/// </summary>
		private static ManualResetEventSlim m_enableAutoUploadEvent = new ManualResetEventSlim(true);

		/// <summary>
		/// Инициализирует автоматическую выгрузку. При необходимости (если соответствующий флаг установлен),
		/// запускает поток выгрузки.
		/// </summary>
		public static void InitAutoUpload()
		{
			//Если задумана автовыгрузка, нужно запустить поток
			if(ProjectLucySettings.Instance.AutoUploadEnabled)
			{
				// The thread is created once per process; later calls only set or reset the event
				// to pause or resume the loop.
				if(m_autoUploadThread == null)
				{
					m_autoUploadThread = new Thread(AutoUploadLoop);
					m_autoUploadThread.Name = "Project Lucy - Auto Upload";
					m_autoUploadThread.Priority = ThreadPriority.Lowest;
					m_autoUploadThread.IsBackground = true;
					m_autoUploadThread.Start();
				}
				m_enableAutoUploadEvent.Set();
			}
			else
				m_enableAutoUploadEvent.Reset();
		}

		//Цикл для автоматического выполнения выгрузки.
		private static void AutoUploadLoop()
		{
			Thread.Sleep(60000);// Даем приложению запуститься.
			while(true)
			{
				ProcessAutoUpload();
				Thread.Sleep(10000); //Ждём на случай, если день выгружался недавно.
				// Blocks here while auto upload is off; a pass in progress is not interrupted.
				m_enableAutoUploadEvent.Wait();
			}
		}

		private static void ProcessAutoUpload()
		{
			// Clear old temp already uploaded files
			string oldTempFolder;
			try
			{
				// Files from a previous background run are deleted before a new pass; failure to
				// delete does not stop the upload.
				oldTempFolder = GetTempFolder(true);
				if(Directory.Exists(oldTempFolder))
				{
					Directory.Delete(oldTempFolder, true);
				}
			}
			catch
			{
			}
			
			List<CollectAndUploadOperationInfo> errorList = new List<CollectAndUploadOperationInfo>();
			try
			{
				// The dictionary may change from another thread; InvalidOperationException then
				// abandons this pass and the next pass retries.
				foreach(ProjectLucyServerSettings settings in ProjectLucySettings.Instance.ServersSettingsDic.Values)
				{
					try
					{
						ProcessAutoUploadForServer(settings, errorList);
					}
					catch
					{
						//Если в процессоре заданий возникла проблема, ничего не делаем, но не останавливаем процессор.
					}
				}
			}
			catch(InvalidOperationException)
			{
				//Возможно, мы выполняем итерирование при изменении настроек.
				//Ничего не делаем. На след. итерации сделаем, если нужно.
			}

			if(errorList.Count > 0)
				ProgressDialog.ShowErrors(errorList);
		}

		private static void ProcessAutoUploadForServer(ProjectLucyServerSettings settings, List<CollectAndUploadOperationInfo> errorList)
		{
			//Если автовыгрузка отменена, выходим.
			if(!CheckNeedUpload(settings))
				return;

			// Connection choice order: already open, then Windows authentication, then saved
			// password, then any match, so the least user input is needed.
			Node node = FindConnectionNode(settings, null, new Func<Node, bool>(n => ConnectionHierarchy.FindConnection(n) != null));

			//Если открытого соединения не найдено, будем искать закрытые.
			//Если соединение защищено Windows-аутентификацией, наше приложение может получить его без дополнительного
			//ввода пользователем.
			if(node == null)
			{
				node = FindConnectionNode(settings, null, n => n.ConnectOptions.WindowsAuthentication);
			}

			if(node == null)
			{
				node = FindConnectionNode(settings, null, n => n.ConnectOptions.SavePassword);
			}

			if(node == null)
			{
				node = FindConnectionNode(settings, null, n => true);
			}

			if(node == null)
			{
				//He нашли подключения сервера. Завершаем выгрузку.
			}
			else
			{
				//Создаем инфо. об операции с параметром автоматической выгрузки
				CollectAndUploadOperationInfo info =
					new CollectAndUploadOperationInfo(node, settings, true);

				CollectAndUploadOperation operation =
					new CollectAndUploadOperation(info, GetTempFolder(true));
				// Runs synchronously on the auto-upload thread, so servers are processed one after
				// another.
				operation.Run();

				if(info.Result == OperationResult.Error)
					errorList.Add(info);

				try
				{
					ProjectLucySettings.Instance.Save();
				}
				catch
				{
				}

				//Обновляем данные только после обработки.
				ProjectLucyForm.RefreshData();
			}
		}

		private static bool CheckNeedUpload(ProjectLucyServerSettings settings)
		{
			ProjectLucyConfiguration cfg;
			DateTime latestUploadDate;
			DateTime lastUploadFinishedDate;
			lock(settings.SyncRoot)
			{
				cfg = settings.Configuration;
				latestUploadDate = settings.AutoUploadStartDate;
				lastUploadFinishedDate = settings.LastUploadFinishedDate;
			}

			if(!cfg.AutoUpload)
				return false;

			//Определяем дату последней известной выгрузки.
			DateTime date = latestUploadDate > lastUploadFinishedDate ? latestUploadDate : lastUploadFinishedDate;

			//Определяем дату, когда нужно выполнить коллекцию.
			DateTime dayToStart = DateTime.MinValue;

			//Определяем ближайшую дату, когда была разрешена коллекция.
			//Идём на день вперёд от даты последней выгрузки до тех пор, пока не найдём разрешённый день.
			while(!cfg.UploadPeriodicityWeekDays.Contains(date.DayOfWeek))
			{
				// Moving to the next day drops the time to midnight, so the first allowed time of
				// that day matches.
				date = date.Date.AddDays(1);
			}

			//Получив дату старта коллекции и точное время, получим точку во времени, когда нужно выполнить коллекцию.
			//Если есть два разрешённых времени за день, и мы попали между разрешенными интервалами, выбираем
			//второй разрешенный интервал.

			foreach(DateTime dt in cfg.UploadPeriodicityDayTimes)
			{
				// Takes the first time not earlier than the reference; this assumes the day times
				// are sorted ascending. Example: last upload Mon 10:00, times 09:00 and 18:00 give
				// Mon 18:00.
				if(date.TimeOfDay <= dt.TimeOfDay)
				{
					dayToStart = date.Date.Add(dt.TimeOfDay);
					break;
				}
			}

			//Если дата старта операции ещё не определена, значит, мы уже пропустили операцию на сегодня.
			//Берем следующие сутки
			if(dayToStart == DateTime.MinValue)
			{
				// All allowed times of the day have passed, so use the first time of the next
				// allowed weekday.
				date = date.Date.AddDays(1);
				while(!cfg.UploadPeriodicityWeekDays.Contains(date.DayOfWeek))
					date = date.AddDays(1);
				dayToStart = date.Add(cfg.UploadPeriodicityDayTimes[0].TimeOfDay);
			}


			//Выполняем коллекцию, если наступлё нужный день.
			if(DateTime.Now >= dayToStart)
				return true;

			return false;
		}

		internal static Node FindConnectionNode(ProjectLucyServerSettings settings, ConnListNode parentNode, Func<Node, bool> macthCondition)
		{
			if(parentNode == null) parentNode = ConnectionHierarchy.Instance.Root;

			// Depth-first search; the first match in tree order wins, comparing provider type and
			// host name exactly.
			foreach(Node node in parentNode)
			{
				if(!node.IsGroup)
				{
					if(macthCondition == null || macthCondition(node))
					{
						if(node.ConnectOptions.ProviderType == settings.ProviderType
							&& node.ConnectOptions.HostName == settings.HostName)
						{
							return node;
						}
					}
				}
				if(node is ConnListNode)
				{
					Node foundNode = FindConnectionNode(settings, (ConnListNode)node, macthCondition);
					if(foundNode != null)
						return foundNode;
				}
			}

			return null;
		}

		protected static string GetTempFolder(bool background)
		{
			// Background and manual runs use separate subfolders so that cleaning one does not
			// delete files the other is uploading.
			string rootFolder = Path.Combine(Path.GetTempPath(), "Toad-ProjectLucy");
			return Path.Combine(rootFolder, background ? "AutoUpload" : "ManualUpload");
		}
	}
}
