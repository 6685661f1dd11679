// Stand-in for TweetSharp: a status (tweet) as the client read it.
namespace TweetSharp.Model
{
    public class TwitterStatus : System.IDisposable
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public TwitterUser User { get; set; }

        public void Dispose()
        {
        }
    }
}
