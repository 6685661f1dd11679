// Stand-in for TweetSharp: the author of a status.
namespace TweetSharp.Model
{
    public class TwitterUser
    {
        public string ScreenName { get; set; }
    }
}
