using System;
using System.Data;
using System.IO;
using System.IO.Compression;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Util;
using UploadPortal;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// One collect-and-upload run for a server: the server's collecting script runs on a new
	/// connection, its result sets are loaded to the client into a zipped file in the temp folder,
	/// and the file is uploaded under the user's token (which needs Internet access turned on in
	/// the options). Each stage's state goes into the operation
	/// info; the first failure ends the run with that stage in Error and its message.
	/// </summary>
	public class CollectAndUploadOperation
	{
		private const string DataFileExtension = ".zip";

		private readonly CollectAndUploadOperationInfo m_info;
		private readonly string m_tempFolder;

		public CollectAndUploadOperation(CollectAndUploadOperationInfo info, string tempFolder)
		{
			m_info = info;
			m_tempFolder = tempFolder;
		}

		public void Run()
		{
			ProjectLucyServerSettings settings = m_info.Settings;
			DateTime lastUpload;
			lock (settings.SyncRoot)
			{
				lastUpload = settings.LastUpload;
			}
			// The next collection starts where this one started, so nothing that happens while it
			// runs is missed.
			DateTime collectionStart = DateTime.Now;

			Connection connection = null;
			try
			{
				ConnectMediator mediator = ConnectMediator.CreateInstance(m_info.Node.ConnectOptions);
				mediator.Notification = false;
				// An automatic run has no user to ask for a missing password.
				connection = ConnectionFacade.NewConnection(mediator, !m_info.Silent);
				if (connection == null)
				{
					throw new InvalidOperationException(
						Global.GetString(typeof(CollectAndUploadOperation), @"Connection does not contain enough information to connect to database server."));
				}

				ProjectLucyAdapter adapter = connection.Scheme.ProjectLucyAdapter;
				adapter.SubscribeOnCollectProgressNotification(connection, m_info);
				string script = ProjectLucyController.GetCollectAndObtainDataScript(connection, lastUpload);
				if (CheckCancelled())
					return;
				IDataReader reader = connection.Query(script);
				m_info.CollectState = OperationState.Succeeded;

				m_info.CurrentStep = OperationStep.LoadingToClient;
				adapter.SubscribeOnDataSizeNotification(connection, m_info);
				string dataFile = LoadToClient(reader, mediator);
				if (CheckCancelled())
					return;
				m_info.LoadToClientState = OperationState.Succeeded;

				m_info.CurrentStep = OperationStep.Uploading;
				if (Global.Settings.NoInternet)
				{
					throw new InvalidOperationException(
						Global.GetString(typeof(CollectAndUploadOperation), @"Internet access is required for upload while it is turned off in Toad options."));
				}
				m_info.UploadSize = new FileInfo(dataFile).Length;
				new UploadClient(ProjectLucyController.ProjectLucyMainPage).Upload(ProjectLucySettings.Instance.UserToken, mediator.HostName, dataFile);
				lock (settings.SyncRoot)
				{
					settings.LastUpload = collectionStart;
				}
				m_info.UploadState = OperationState.Succeeded;
			}
			catch (Exception ex)
			{
				SetError(ex.Message);
			}
			finally
			{
				if (connection != null)
				{
					connection.Dispose();
				}
				lock (settings.SyncRoot)
				{
					settings.LastUploadFinishedDate = DateTime.Now;
				}
			}
		}

		/// <summary>
		/// Every result set of the script goes into one XML document, zipped into a file named
		/// after the server in the temp folder.
		/// </summary>
		private string LoadToClient(IDataReader reader, ConnectMediator mediator)
		{
			var data = new DataSet("ProjectLucy");
			using (reader)
			{
				while (!reader.IsClosed)
				{
					var table = new DataTable("Result" + data.Tables.Count);
					table.Load(reader);
					data.Tables.Add(table);
				}
			}

			Directory.CreateDirectory(m_tempFolder);
			string dataFile = Path.Combine(m_tempFolder, TextUtils.ReplaceInvalidFileNameChars(ProjectLucySettings.GetKey(mediator)) + DataFileExtension);
			using (var zip = new ZipArchive(File.Create(dataFile), ZipArchiveMode.Create))
			using (Stream stream = zip.CreateEntry("data.xml").Open())
			{
				data.WriteXml(stream, XmlWriteMode.WriteSchema);
			}
			long size = new FileInfo(dataFile).Length;
			m_info.CollectedLoadedlSize = size;
			m_info.CollectedTotalSize = m_info.CollectedTotalSize + size;
			return dataFile;
		}

		private bool CheckCancelled()
		{
			if (m_info.IsCancellationRequested)
			{
				m_info.SetCancelled();
				return true;
			}
			return false;
		}

		private void SetError(string message)
		{
			switch (m_info.CurrentStep)
			{
				case OperationStep.LoadingToClient:
					m_info.LoadToClientErrorText = message;
					m_info.LoadToClientState = OperationState.Error;
					break;
				case OperationStep.Uploading:
					m_info.UploadErrorText = message;
					m_info.UploadState = OperationState.Error;
					break;
				default:
					m_info.CollectErrorText = message;
					m_info.CollectState = OperationState.Error;
					break;
			}
		}
	}
}
