// Stand-in for the GameAnalytics SDK's GA entry point (GA.API); events are printed, nothing is sent.
public class GA
{
	public static GA_API API = new GA_API();
}
