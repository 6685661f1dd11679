// Stand-in for TweetSharp: who the client says it is.
namespace TweetSharp.Model
{
    public class TwitterClientInfo
    {
        public string ClientName { get; set; }
        public string ClientVersion { get; set; }
        public string ClientUrl { get; set; }
    }
}
