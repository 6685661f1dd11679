/*
 * Runs remote calls in a separate helper process and talks to it over a named pipe. A call is
 * queued, a writer thread sends it as a length-prefixed BinaryFormatter frame, and a reader thread
 * stores each reply by message id so the caller blocked in DequeueResponse can take it. The helper
 * is started on demand, and after IdleTimeout it is stopped when no calls are pending. The lock on
 * otherProcessRunning is always taken innermost, so the writer, timer and enqueue paths never
 * acquire locks in conflicting order.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Torritix.NamedPipeRPC
{
    public class MessagePumpClient
    {
        /// <summary>
        /// Executable to launch; its file name without extension also ends the pipe name.
        /// </summary>
        private string processName;
        /// <summary>
        /// Current helper, or null after an idle shutdown; the pipe threads compare against it by
        /// reference to find out whether they were replaced.
        /// </summary>
        private Process otherProcess = null;
        private Queue<MessageRequest> outputQueue = new Queue<MessageRequest>();
        /// <summary>
        /// Replies that have arrived and are not yet taken, keyed by message id; also the monitor
        /// that waiting callers block on.
        /// </summary>
        private Dictionary<int, MessageResponse> pendingResponses = new Dictionary<int, MessageResponse>();
        /// <summary>
        /// Requests enqueued but not yet answered; reaching zero arms the idle timer.
        /// </summary>
        private int pendingMessages = 0;
        /// <summary>
        /// Each unanswered request with the helper it was sent to, so one helper dying fails only
        /// its own requests; SaveResponse drops replies whose id is missing here.
        /// </summary>
        private Dictionary<int, KeyValuePair<MessageRequest, Process>> outstandingRequests = new Dictionary<int, KeyValuePair<MessageRequest, Process>>();
        /// <summary>
        /// Idle time in milliseconds before the helper is stopped; zero or less keeps it running.
        /// </summary>
        private int idleTimeout = 0;
        /// <summary>
        /// Guards otherProcess, startCounter and timeoutTimer.
        /// </summary>
        private object otherProcessRunning = new object();
        private int startCounter = 0;
        private Timer timeoutTimer;
        private MessagePumpLog log;

        public MessagePumpClient(string processName)
        {
            this.processName = processName;
            log = new MessagePumpLog(processName);
        }

        public int IdleTimeout
        {
            get { return idleTimeout; }
            set { idleTimeout = value; }
        }

        internal void EnqueueRequest(MessageRequest request)
        {
            Process target;
            // Starting the helper and cancelling the timer under the same lock means
            // ShutdownProcess either runs first and clears otherProcess, so a new helper is
            // started here, or finds the timer null and backs off.
            lock (otherProcessRunning)
            {
                if (otherProcess == null || otherProcess.HasExited)
                {
                    // Pid, per-launch counter and random token keep names distinct across
                    // processes and restarts, e.g. pid 4120, third launch, tool.exe gives a name
                    // with 4120-3-<token>_tool.
                    string pipeName = string.Format(@"\\.\pipe\quest_{0}-{1}-{2}_{3}",
                        Process.GetCurrentProcess().Id,
                        ++startCounter,
                        CreatePipeToken(),
                        Path.GetFileNameWithoutExtension(processName)
                        );

                    NamedPipeServerStream handle = NamePipeTools.CreatePipe(pipeName, 1);
                    try
                    {
                        // The helper learns the pipe name from its command line, and AcceptPipe
                        // then waits for it to connect.
                        otherProcess = Process.Start(CreateProcessStart(processName, pipeName));
                    }
                    catch (System.ComponentModel.Win32Exception e)
                    {
                        throw new MessagePumpException(e.Message);
                    }

                    Stream stream = NamePipeTools.AcceptPipe(handle);
                    // Both threads share one stream and capture the process that is current now.
                    StartThread(InputStreamThread, stream);
                    StartThread(OutputStreamThread, stream);
                }

                // Disposing and clearing the timer cancels a pending idle shutdown;
                // ShutdownProcess treats a null timer as a sign to keep the process.
                if (timeoutTimer != null)
                {
                    timeoutTimer.Dispose();
                    timeoutTimer = null;
                }
                target = otherProcess;
            }

            lock (pendingResponses)
            {
                pendingMessages++;
                // Registered before queueing so a write failure or an early reply finds it
                // outstanding instead of being dropped.
                outstandingRequests[request.MessageId] = new KeyValuePair<MessageRequest, Process>(request, target);
            }

            lock (outputQueue)
            {
                outputQueue.Enqueue(request);
                // Wakes the writer thread waiting on the queue.
                Monitor.PulseAll(outputQueue);
            }
        }

        private static string CreatePipeToken()
        {
            byte[] bytes = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            // BitConverter gives dash-separated hex pairs; removing dashes leaves 32 hex
            // characters for 16 bytes.
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        protected virtual ProcessStartInfo CreateProcessStart(string executable, string namedPipeName)
        {
            return new ProcessStartInfo()
            {
                WorkingDirectory = Directory.GetCurrentDirectory(),
                FileName = executable,
                Arguments = "\"" + namedPipeName + "\"", // quoted: Mono parses backslashes in bare arguments as escapes
            };
        }

        private static void StartThread(ParameterizedThreadStart start, Stream stream)
        {
            Thread thread = new Thread(start);
            // Background threads do not keep the host process alive at exit.
            thread.IsBackground = true;
            thread.Start(stream);
        }

        internal MessageResponse DequeueResponse(MessageRequest request)
        {
            MessageResponse response;

            lock (pendingResponses)
            {
                // Loops because PulseAll from SaveResponse wakes every waiter, including ones
                // whose reply has not come.
                while (!pendingResponses.TryGetValue(request.MessageId, out response))
                {
                    Monitor.Wait(pendingResponses);
                }
                // Removing the reply means each one is taken once; TryPeekAtResponse leaves it in
                // place.
                pendingResponses.Remove(request.MessageId);
            }

            return response;
        }

        private void OutputStreamThread(object obj)
        {
            BinaryFormatter bf = new BinaryFormatter();

            Process myOtherProcess;
            lock (otherProcessRunning)
            {
                myOtherProcess = otherProcess;
            }

            Stream stream = (Stream)obj;
            while (true)
            {
                MessageRequest message;

                lock (outputQueue)
                {
                    if (outputQueue.Count == 0)
                    {
                        // Woken by EnqueueRequest or by ShutdownProcess; the latter leaves the
                        // queue empty.
                        Monitor.Wait(outputQueue);

                        // An empty queue after waking means a shutdown, so a zero-length frame is
                        // written, which the helper can read as the end of input.
                        if (outputQueue.Count == 0)
                        {
                            MemoryStream lengthStream = new MemoryStream();
                            BinaryWriter lengthWriter = new BinaryWriter(lengthStream);
                            lengthWriter.Write((int)0);
                            try
                            {
                                stream.Write(lengthStream.ToArray(), 0, (int)lengthStream.Length);
                                stream.Flush();
                            }
                            catch (IOException)
                            {
                                // the helper is gone already, there is nobody left to tell
                            }
                        }

                        lock (otherProcessRunning)
                        {
                            // The thread ends when its helper has exited or a newer helper
                            // replaced it, since that helper has its own writer.
                            if (myOtherProcess.HasExited || (object)myOtherProcess != (object)otherProcess)
                            {
                                break;
                            }
                        }
                    }
                    message = outputQueue.Dequeue();
                }

                try
                {
                    MemoryStream memStream = new MemoryStream();
                    bf.Serialize(memStream, message);

                    MemoryStream lengthStream = new MemoryStream();
                    BinaryWriter lengthWriter = new BinaryWriter(lengthStream);
                    // Frame layout is a 4-byte Int32 length then the payload, e.g. a 300-byte
                    // serialized request is written as 304 bytes.
                    lengthWriter.Write((int)memStream.Length);

                    stream.Write(lengthStream.ToArray(), 0, (int)lengthStream.Length);
                    stream.Write(memStream.ToArray(), 0, (int)memStream.Length);
                    stream.Flush();
                }
                catch (Exception e)
                {
                    // A failed write becomes that request's reply, so its caller is released with
                    // the exception instead of waiting forever.
                    SaveResponse(new MessageResponse(message, e));
                }
            }
        }

        private void SaveResponse(MessageResponse response)
        {
            lock (pendingResponses)
            {
                // Replies for ids no longer outstanding are ignored, e.g. a late reply after the
                // request was already failed.
                if (!outstandingRequests.Remove(response.MessageId))
                {
                    return;
                }
                pendingResponses.Add(response.MessageId, response);
                // PulseAll because several callers may wait for different ids on this monitor.
                Monitor.PulseAll(pendingResponses);
                pendingMessages--;
                if (pendingMessages == 0)
                {
                    lock (otherProcessRunning)
                    {
                        if (timeoutTimer != null)
                        {
                            timeoutTimer.Dispose();
                        }
                        if (idleTimeout > 0)
                        {
                            // One-shot timer, e.g. IdleTimeout 5000 fires ShutdownProcess once, 5
                            // seconds after the last reply, unless a new request disposes it
                            // first.
                            timeoutTimer = new Timer(ShutdownProcess, null, idleTimeout, Timeout.Infinite);
                        }
                        else
                        {
                            timeoutTimer = null;
                        }
                    }
                }
            }
        }

        private void ShutdownProcess(object state)
        {
            lock (pendingResponses)
            {
                // A request queued since the timer was armed keeps the helper alive.
                if (pendingMessages != 0)
                {
                    return;
                }
            }

            Process kill;
            lock (outputQueue)
            {
                lock (otherProcessRunning)
                {
                    // a request that came in after the timer was set has cleared it: keep the process
                    if (timeoutTimer == null)
                    {
                        return;
                    }
                    timeoutTimer.Dispose();
                    timeoutTimer = null;

                    kill = otherProcess;
                    // Clearing otherProcess makes the next EnqueueRequest start a fresh helper
                    // with a new pipe.
                    otherProcess = null;
                }
                // Wakes the writer so it sends the zero-length frame, sees the process replaced,
                // and ends.
                Monitor.PulseAll(outputQueue);
            }

            // Waits outside every lock so new requests can start another helper meanwhile.
            kill.WaitForExit();
        }

        private void InputStreamThread(object obj)
        {
            BinaryFormatter bf = new BinaryFormatter();

            Process myOtherProcess;
            lock (otherProcessRunning)
            {
                myOtherProcess = otherProcess;
            }

            BinaryReader inputStream = new BinaryReader((Stream)obj);
            while (true)
            {
                int size;
                MemoryStream memStream;
                try
                {
                    // Each frame is an Int32 length followed by that many bytes of BinaryFormatter
                    // data; end of stream surfaces as an IOException.
                    size = inputStream.ReadInt32();
                    memStream = new MemoryStream(inputStream.ReadBytes(size));
                }
                catch (IOException e)
                {
                    // A broken pipe fails every request still bound to this helper, then the
                    // reader ends.
                    FailOutstandingRequests(myOtherProcess, e);
                    break;
                }

                try
                {
                    MessageResponse response = ((MessageResponse)bf.Deserialize(memStream));
                    SaveResponse(response);
                }
                catch (Exception e)
                {
                    // the message id is unreadable too: fail whoever waits on this helper
                    FailOutstandingRequests(myOtherProcess, e);
                }

                lock (otherProcessRunning)
                {
                    // Checked after every frame so a reader for a replaced or exited helper stops.
                    if ((object)otherProcess != (object)myOtherProcess || myOtherProcess.HasExited)
                    {
                        break;
                    }
                }
            }
        }

        private void FailOutstandingRequests(Process process, Exception error)
        {
            lock (pendingResponses)
            {
                // Iterates a copy because SaveResponse removes entries from outstandingRequests;
                // re-entering the pendingResponses lock there is allowed since Monitor locks are
                // reentrant.
                foreach (KeyValuePair<MessageRequest, Process> entry in new List<KeyValuePair<MessageRequest, Process>>(outstandingRequests.Values))
                {
                    if ((object)entry.Value == (object)process)
                    {
                        SaveResponse(new MessageResponse(entry.Key, error));
                    }
                }
            }
        }

        /// <summary>
        /// Non-blocking check that returns the reply without consuming it, or null if it has not
        /// arrived.
        /// </summary>
        internal MessageResponse TryPeekAtResponse(MessageRequest request)
        {
            MessageResponse response;

            lock (pendingResponses)
            {
                if (pendingResponses.TryGetValue(request.MessageId, out response))
                {
                    return response;
                }
            }

            return null;
        }

        private void BackgroundDequeueResponse(MessageRequest request)
        {
            // A foreground thread blocks for the reply and hands it to the request, which is what
            // BeginInvoke returns as its IAsyncResult.
            new Thread(DequeResponse).Start(request);
        }

        private void DequeResponse(object state)
        {
            MessageRequest request = (MessageRequest)state;
            MessageResponse response = DequeueResponse(request);
            request.AssignResponse(response);
        }

        /// <summary>
        /// Blocks until the reply arrives and rethrows any exception carried in it, from the helper
        /// or from a local pipe failure.
        /// </summary>
        public object Invoke(Delegate target, object[] parameters)
        {
            MessageRequest request = new MessageRequest(target, parameters);
            EnqueueRequest(request);
            MessageResponse response = DequeueResponse(request);
            if (response.Exception != null)
            {
                throw response.Exception;
            }
            return response.Response;
        }

        public IAsyncResult BeginInvoke(Delegate target, object[] parameters)
        {
            MessageRequest request = new MessageRequest(target, parameters);
            EnqueueRequest(request);
            BackgroundDequeueResponse(request);
            // Returns immediately; the caller watches the returned request for completion.
            return request;
        }
    }
}
