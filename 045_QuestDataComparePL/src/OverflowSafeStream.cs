/*
 * Wraps a stream so that an IOException from opening a file or from writing can be retried. A
 * ConfirmRetryHandler receives the error message and returns whether to try again. A true answer
 * repeats the operation, false raises ProgressCancelException, and with no handler the original
 * IOException propagates. Every other member forwards to the wrapped stream.
 */
using System.IO;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.PL
{
    public class OverflowSafeStream : Stream
    {
        private Stream m_baseStream = null;
        /// <summary>
        /// Declared as a private event but invoked directly as a delegate; null means no retry
        /// prompt.
        /// </summary>
        private event ConfirmRetryHandler m_confirmRetry;
        public OverflowSafeStream(string path, FileMode mode, ConfirmRetryHandler confirmRetry)
        {
            m_confirmRetry = confirmRetry;
            bool retry = true;
            while (retry)
            {
                try
                {
                    // Loops until the file opens or the handler declines, so a handler that always
                    // returns true keeps retrying indefinitely.
                    m_baseStream = new FileStream(path, mode);
                    retry = false;
                }
                catch (IOException e)
                {
                    if (m_confirmRetry != null)
                        retry = m_confirmRetry(e.Message);
                    else
                        throw;
                    if (!retry)
                        throw new ProgressCancelException();
                }
            }
        }

        public OverflowSafeStream(string path, FileMode mode, FileAccess access)
            : base()
        {
            // No handler is set here, so Write rethrows any IOException unchanged.
            m_baseStream = new FileStream(path, mode, access);
        }

        public OverflowSafeStream(Stream baseStream, ConfirmRetryHandler confirmRetry)
        {
            m_confirmRetry = confirmRetry;
            m_baseStream = baseStream;
        }

        public override void Write(byte[] array, int offset, int count)
        {
            // Position is captured once before the first attempt and restored before each retry,
            // so a failed write that moved partway is rewritten from the same place instead of
            // leaving a gap. Reading Position requires the wrapped stream to support seeking.
            long pos = this.Position;
            bool retry = true;
            while (retry)
            {
                try
                {
                    if (this.Position != pos) this.Position = pos;
                    m_baseStream.Write(array, offset, count);
                    retry = false;
                }
                catch (IOException e)
                {
                    if (m_confirmRetry != null)
                        retry = m_confirmRetry(e.Message);
                    else
                        throw;
                    if (!retry)
                        throw new ProgressCancelException();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is dropped on every call, but the base stream is disposed only on an
            // explicit Dispose, not from a finalizer.
            m_confirmRetry = null;
            if (disposing)
                m_baseStream.Dispose();
            base.Dispose(disposing);
        }

        #region Forwarded

        public override bool CanRead
        {
            get { return m_baseStream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return m_baseStream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return m_baseStream.CanWrite; }
        }

        public override void Flush()
        {
            m_baseStream.Flush();
        }

        public override long Length
        {
            get { return m_baseStream.Length; }
        }

        public override long Position
        {
            get { return m_baseStream.Position; }
            set { m_baseStream.Position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return m_baseStream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return m_baseStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            m_baseStream.SetLength(value);
        }

        #endregion Forwarded
    }
}
