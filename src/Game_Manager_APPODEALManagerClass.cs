// PLACEHOLDER written by the lead so the build compiles; the ads issue replaces this file.
public partial class Game_Manager
{
	public class APPODEALManagerClass
	{
		public void Initialize() { }
	}
}
