// Stand-in for TweetSharp: builds requests for the Twitter v1 API. That service is gone, so a
// request keeps what it was given and answers with no response (an error, no statuses).
using TweetSharp.Model;

namespace TweetSharp.Fluent
{
    public class FluentTwitter : IFluentTwitter
    {
        private readonly TwitterClientInfo clientInfo;

        private FluentTwitter(TwitterClientInfo clientInfo)
        {
            this.clientInfo = clientInfo;
        }

        public static IFluentTwitter CreateRequest(TwitterClientInfo clientInfo)
        {
            return new FluentTwitter(clientInfo);
        }

        public IFluentTwitter AuthenticateWith(string consumerKey, string consumerSecret, string token, string tokenSecret)
        {
            return this;
        }

        public IFluentTwitter Statuses()
        {
            return this;
        }

        public IFluentTwitter Retweet(TwitterStatus status, RetweetMode mode)
        {
            return this;
        }

        public IFluentTwitter OnHomeTimeline()
        {
            return this;
        }

        public IFluentTwitter Update(string status)
        {
            return this;
        }

        public IFluentTwitter AsJson()
        {
            return this;
        }

        public TwitterResult Request()
        {
            return new TwitterResult();
        }
    }
}
