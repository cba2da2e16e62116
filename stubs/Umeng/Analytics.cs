// Stand-in for the Umeng analytics service: not Umeng. It sends nothing; it prints that analytics
// started for the channel.
namespace Umeng
{
	public static class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			System.Console.WriteLine("Umeng analytics started for channel " + channelId);
		}
	}
}
