// Stand-in for the GameAnalytics SDK's GA_API (the Design and Business event groups).
public class GA_API
{
	public GA_Design Design = new GA_Design();
	public GA_Business Business = new GA_Business();
}
