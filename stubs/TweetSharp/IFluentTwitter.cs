// Stand-in for TweetSharp: a request being built, step by step.
namespace TweetSharp.Fluent
{
    public interface IFluentTwitter
    {
        IFluentTwitter AuthenticateWith(string consumerKey, string consumerSecret, string token, string tokenSecret);
        IFluentTwitter Statuses();
        IFluentTwitter Retweet(TweetSharp.Model.TwitterStatus status, RetweetMode mode);
        IFluentTwitter OnHomeTimeline();
        IFluentTwitter Update(string status);
        IFluentTwitter AsJson();
        TwitterResult Request();
    }
}
