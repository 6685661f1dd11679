using System;

using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Processing.Callbacks;
using Quest.Toad.Util;

namespace Quest.Toad.Doe.Testing
{
    /// <summary>
    /// Records a test from an object dialog and plays it back: an environment made from the test's
    /// base script, the dialog opened again on the object there, and the script it gives compared
    /// with the recorded change script.
    /// </summary>
    internal sealed class DoeTestManager
    {
        public static readonly DoeTestManager Instance = new DoeTestManager();

        private DoeTestManager()
        {
        }

        /// <summary>
        /// The change script is what the dialog would run; the base script is the DDL of the object
        /// and what it depends on, so an environment can be made where the dialog works the same.
        /// </summary>
        public DoeTest GenerateTest(ICallBack callback, IDoeFormTesting form)
        {
            DoeTestController controller = (DoeTestController)form.TestController;
            DoeTest test = controller.CreateTest(form);

            callback.SendText(Global.GetString(typeof(DoeTestManager), "Generating the change script"));
            test.ChangeScript = GenerateScript(callback, form);
            test.OriginalChangeScript = test.ChangeScript;

            callback.SendText(Global.GetString(typeof(DoeTestManager), "Generating the base script"));
            test.BaseScript = controller.GetDDLScript(callback, form.Connection, test.ChangeScript, test.Metadata);
            test.OriginalBaseScript = test.BaseScript;

            callback.SendText(Global.GetString(typeof(DoeTestManager), "Recording the steps"));
            controller.FillSteps(callback, form, test);
            return test;
        }

        public string CreateEnvironment(ICallBack callback, DoeTest test, IConnection connection, DoeTestController controller)
        {
            CheckConnection(test, connection, controller);
            return controller.CreateEnvironment(callback, test, connection);
        }

        /// <summary>
        /// The environment stays after the run, so a failed comparison can be looked at; Clear
        /// Environments drops it.
        /// </summary>
        public void RunTest(ICallBack callback, DoeTest test, IConnection connection, DoeTestController controller)
        {
            string schema = CreateEnvironment(callback, test, connection, controller);

            callback.SendText(Global.GetString(typeof(DoeTestManager), "Playing the test back"));
            IDoeFormTesting form = controller.CreateForm(test, connection, schema);
            string actualScript;
            try
            {
                actualScript = GenerateScript(callback, form);
            }
            finally
            {
                Global.Invoke(new Action(form.Close));
            }

            callback.SendText(Global.GetString(typeof(DoeTestManager), "Comparing the changes"));
            controller.CompareChanges(callback, test, actualScript, connection, schema);
        }

        private static void CheckConnection(DoeTest test, IConnection connection, DoeTestController controller)
        {
            if (!controller.CheckConnection(test, connection))
            {
                throw new InformationException(Global.GetString(typeof(DoeTestManager), "The test can't run on this connection."));
            }
        }

        private static string GenerateScript(ICallBack callback, IDoeFormTesting form)
        {
            ScriptInfo script = form.GenerateScriptInUIThread
                                    ? (ScriptInfo)Global.Invoke(new Func<ScriptInfo>(() => form.GenerateScript(callback)))
                                    : form.GenerateScript(callback);
            return script.ToString();
        }
    }
}
