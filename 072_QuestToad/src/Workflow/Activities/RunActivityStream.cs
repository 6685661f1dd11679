/*
 * Wraps a StreamReader so it can be passed as one object; the constructor only stores the
 * reference.
 */
namespace Quest.Toad.Workflow.Activities
{
    public class RunActivityStream
    {
        public System.IO.StreamReader StreamToRead;

        /// <summary>
        /// Constructs class.
        /// </summary>
        public RunActivityStream(System.IO.StreamReader streamToRead)
        {
            StreamToRead = streamToRead;
        }
    }
}
