// Stand-in for TweetSharp: how a status is retweeted.
namespace TweetSharp.Fluent
{
    public enum RetweetMode
    {
        RetweetAndPrependOriginalAttribution
    }
}
