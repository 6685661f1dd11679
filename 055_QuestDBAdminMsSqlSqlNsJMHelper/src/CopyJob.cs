/*
 * Copies a named job from one server to another, along with its schedules and notifications and
 * with the current user as job owner. It then turns the copy result into exceptions: failures and
 * warnings both throw JMException, so the caller sees only a full success as a normal return.
 */
using System.Data.SqlClient;

using Quest.JobManagement;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
	public class CopyJob
	{
		public static void Copy(IServer source, IServer target, string strJobName)
		{
			SqlConnection scSource = new SqlConnection(source.ConnStr);
			SqlConnection scTarget = new SqlConnection(target.ConnStr);
			JobCopy jc = new JobCopy();
			jc.CopySchedules = true;
			jc.CopyNotification = true;
			jc.SetCurrentUserAsJobOwner = true;
			JobCopyResult res = jc.Copy(new SQLNSConnection(scSource), new SQLNSConnection(scTarget), strJobName);
			HandleResult(res);
		}

		/// <summary>
		/// Returns normally only on a clean success. Warnings also raise JMException, with
		/// JMResult.Info and the list of missing operators.
		/// </summary>
		private static void HandleResult(JobCopyResult res)
		{
			if(res.Result == CopyResult.Failure)
			{
				throw new JMException(JMResult.Failure, res.ErrorText);
			}
			else if(res.Result == CopyResult.Warnings)
			{
				string strMissedOperators = "";
				foreach(OperatorInfo opInfo in res.MissedOperatorInfo)
				{
					strMissedOperators += opInfo.Name + " ,";
				}
				// For operators A and B the loop builds "A ,B ,"; only the final comma is removed,
				// giving "A ,B " before it goes into the warning text.
				strMissedOperators = RemoveLastComma(strMissedOperators);

				strMissedOperators = string.Format(StringResources.wrnOperators, strMissedOperators);

				throw new JMException(JMResult.Info, strMissedOperators);
			}
		}

		private static string RemoveLastComma(string strInput)
		{
			string strResult = strInput;
			int intPos = strResult.LastIndexOf(",");
			if(intPos > 0)
				strResult = strResult.Remove(intPos, 1);
			return strResult;
		}
	}
}
