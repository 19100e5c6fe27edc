// PLACEHOLDER written by the lead so the build compiles; the purchases issue replaces this file.
public partial class Game_Manager
{
	public class IAP_ManagerClass
	{
		public void Start() { }
		public bool IsInitialized() { return false; }
		public string GetLocalizedPrice(string productId) { return ""; }
		public void BuyProductID(string productId) { }
	}
}
