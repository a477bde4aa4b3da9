/// <summary>
/// Immutable record of one store product, whose title, description, locale price, price and
/// identifier are set once and read-only afterwards.
/// </summary>
public class StoreProduct
{
    private string _title;
    private string _description;
    private string _price;
    private string _productId;
    private string _localeprice;
    
	/// <summary>
	/// The argument order puts LocalePrice before actualPrice, and actualPrice backs Price.
	/// </summary>
	public StoreProduct (string title, string description, string LocalePrice, string actualPrice, string productId) {
        _title = title;
        _description = description;
        _localeprice = LocalePrice;
        _price = actualPrice;
        _productId = productId;
    }
	public string Localeprice
	{
	    get { return _localeprice; }
	}
    
	public string Title
	{
	    get { return _title; }
	}
    
	  public string Description
	  {
	      get { return _description; }
	  }
    
	  public string Price
	  {
	      get { return _price; }
	  }
    
	  public string ProductIdentifier
	  {
	      get { return _productId; }
	  }
}
