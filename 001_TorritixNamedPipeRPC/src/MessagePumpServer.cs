/*
 * Runs inside the helper: connects to the pipe it is named with, reads length-prefixed requests,
 * runs each on the thread pool through MessageRequest.Invoke, and sends the responses back through
 * one output thread. Responses go out in order of completion, not arrival; the client matches them
 * by id. A zero-length frame or a closed pipe exits the process with code 0, while any other
 * failure is logged, shown in a message box and exits with code 1. Only one server may exist per
 * process, since the log is static and MessageRequest's deserialization writes to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

namespace Torritix.NamedPipeRPC
{
    public class MessagePumpServer
    {
        private BinaryReader inputStream;
        private BinaryWriter outputStream;

        /// <summary>
        /// Also used by MessageRequest's deserialization constructor; a non-null value marks a
        /// server already created in this process.
        /// </summary>
        private static MessagePumpLog log;
        public static MessagePumpLog Log
        {
            get { return log; }
        }

        private Queue<MessageResponse> queue = new Queue<MessageResponse>();

        public MessagePumpServer(string pipeName)
        {
            if (log != null)
            {
                throw new Exception("Internal Error. You should only have one message pump server per process.");
            }

            // Example: "\\.\pipe\quest_4120-1-{token}_Helper" gives "Helper".
            int lastUnderscore = pipeName.LastIndexOfAny(new char[] { '_' });
            string processName = pipeName.Substring(lastUnderscore+1);
            log = new MessagePumpLog(processName);

            Stream stream = NamePipeTools.ConnectPipe(pipeName);

            log.WriteLog("Connected to pipe");

            inputStream = new BinaryReader(stream);
            outputStream = new BinaryWriter(stream);

            StartThread(InputStreamThread);
            StartThread(OutputStreamThread);
        }

        internal static void StartThread(ThreadStart start)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start();
        }

        private void OutputStreamThread()
        {
            BinaryFormatter bf = new BinaryFormatter();

            // The lock is held across serialization and writes, so QueueResponse blocks during a
            // send; Monitor.Wait releases it only while waiting.
            lock (queue)
            {
                while (true)
                {
                    if (queue.Count == 0)
                    {
                        log.WriteLog("Waiting for output");
                        Monitor.Wait(queue);

                        // Woken with an empty queue only by InputStreamThread's shutdown pulse, so
                        // the thread ends.
                        if (queue.Count == 0)
                        {
                            log.WriteLog("Done waiting for output");
                            break;
                        }
                    }

                    MessageResponse response = queue.Dequeue();
                    log.WriteLog("Sending message ID: {0}", response.MessageId);

                    MemoryStream memStream = new MemoryStream();
                    bf.Serialize(memStream, response);

                    MemoryStream lengthStream = new MemoryStream();
                    BinaryWriter lengthWriter = new BinaryWriter(lengthStream);
                    lengthWriter.Write((int) memStream.Length);

                    outputStream.Write(lengthStream.ToArray(), 0, (int) lengthStream.Length);
                    outputStream.Write(memStream.ToArray(), 0, (int) memStream.Length);
                    outputStream.Flush();
                }
            }
        }

        private void InputStreamThread()
        {
            try
            {
                log.WriteLog("Waiting for input");
                int size = inputStream.ReadInt32();
                // A length of zero, or below, is the client's request to shut down.
                while (size > 0)
                {
                    log.WriteLog("Received message of length {0}", size);

                    MemoryStream memStream = new MemoryStream(inputStream.ReadBytes(size));
                    memStream.Seek(0, SeekOrigin.Begin);
                    BinaryFormatter bf = new BinaryFormatter();
                    MessageRequest request = ((MessageRequest) bf.Deserialize(memStream));
                    log.WriteLog("Received message ID: {0}", request.MessageId);

                    // Requests run concurrently on pool threads, so several can be in progress at
                    // once.
                    ThreadPool.QueueUserWorkItem(ExecuteMessage, request);

                    try
                    {
                        log.WriteLog("Waiting for more input");
                        size = inputStream.ReadInt32();
                    }
                    catch (IOException)
                    {
                        // A closed pipe is treated like the zero-length frame: graceful exit.
                        break;
                    }
                }

                log.WriteLog("Received 0 length message, shutting down gracefully");
                lock (queue)
                {
                    Monitor.PulseAll(queue);
                }
                Environment.Exit(0); // outside the lock, as below: Mono's exit waits for the output thread, which needs the lock
            }
            catch (Exception e)
            {
                Exception inner = e;
                do
                {
                    log.WriteLog("{0}: {1}", inner.GetType().Name, inner.Message);
                    log.WriteLog(inner.StackTrace);
                    inner = inner.InnerException;
                }
                while (inner != null);

                MessageBox.Show(e.Message, "Internal Error");
                lock (queue)
                {
                    Monitor.PulseAll(queue);
                }

                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Any exception, including a missing method, becomes an error response so the client's
        /// wait ends; exceptions thrown by the invoked method arrive wrapped in
        /// TargetInvocationException by MethodInfo.Invoke.
        /// </summary>
        private void ExecuteMessage(object state)
        {
            MessageRequest request = (MessageRequest) state;
            try
            {
                QueueResponse(request.Invoke());
            }
            catch (Exception e)
            {
                QueueResponse(new MessageResponse(request, e));
            }
        }

        private void QueueResponse(MessageResponse response)
        {
            lock (queue)
            {
                log.WriteLog("Queuing response: {0}", response.MessageId);
                queue.Enqueue(response);
                Monitor.PulseAll(queue);
            }
        }
    }
}
