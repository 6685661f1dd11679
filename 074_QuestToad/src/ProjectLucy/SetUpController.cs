/*
 * Runs project setup operations through the base controller. Each queued state is cast to
 * SetUpOperationInfo and run as a SetUpOperation, and once all operations have ended the
 * auto-upload setting is recomputed and saved.
 */
using System.Threading;

namespace Quest.Toad.ProjectLucy
{
    public class SetUpController : ProjectLucyController
    {
        protected override WaitCallback OperationStartCallback
        {
            get { return StartSetUp; }
        }

        private void StartSetUp(object state)
        {
            SetUpOperationInfo operationInfo = (SetUpOperationInfo)state;
            SetUpOperation operation = new SetUpOperation(operationInfo);

            operation.Run();
        }

        protected override void OnAllOperationsEnded()
        {
            bool autoUploadEnabled = false;

            // Auto-upload turns on if any operation's configuration enables it; with no operations
            // it stays false.
            foreach(SetUpOperationInfo operationInfo in m_operationList)
            {
                autoUploadEnabled |= operationInfo.Settings.Configuration.AutoUpload;
            }

            ProjectLucySettings.Instance.AutoUploadEnabled = autoUploadEnabled;
            ProjectLucySettings.Instance.Save();

            ProjectLucyController.InitAutoUpload();
        }
    }
}
