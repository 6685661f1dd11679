using System.IO;
using System.Threading;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Grouping;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// Контроллер, отвечающий за коллекцию данных и выгрузку в Project Lucy.
	/// </summary>
	public class CollectAndUploadController : ProjectLucyController
	{
		private string m_tempUploadFolder;

		/// <summary>
		/// Создает новый экземпляр <see cref="CollectAndUploadController"/>.
		/// </summary>
		public CollectAndUploadController()
		{
			m_tempUploadFolder = GetTempFolder(false);
			// A manual run starts at most three collections at a time.
			ParallelOperationsLimit = 3;

		}

		/// <summary>
		/// Метод, инициализирующий запуск операции.
		/// </summary>
		protected override WaitCallback OperationStartCallback
		{
			get
			{
				return StartCollectAndUpload;
			}
		}

		private void StartCollectAndUpload(object state)
		{
			CollectAndUploadOperationInfo opInfo = (CollectAndUploadOperationInfo)state;
			// All operations of this controller share one temp folder, which is deleted only after
			// every operation has ended.
			new CollectAndUploadOperation(opInfo, m_tempUploadFolder).Run();
		}

		/// <summary>
		/// Вызывается после завершения всех операций операций.
		/// </summary>
		protected override void OnAllOperationsEnded()
		{
			//Очищаем временную папку
			try
			{
				// A failed delete is ignored so that the settings below are still saved.
				if(Directory.Exists(m_tempUploadFolder))
					Directory.Delete(m_tempUploadFolder, true);
			}
			catch
			{
			}
			ProjectLucySettings.Instance.Save();
		}
	}
}
