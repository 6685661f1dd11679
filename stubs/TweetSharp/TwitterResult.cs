// Stand-in for TweetSharp: the answer to a request. The service is gone: every answer is an error
// that carries no statuses.
using System.Collections.Generic;
using TweetSharp.Model;

namespace TweetSharp.Fluent
{
    public class TwitterResult
    {
        public bool IsTwitterError
        {
            get { return true; }
        }

        public IEnumerable<TwitterStatus> AsStatuses()
        {
            return null;
        }
    }
}
