namespace CollectingThing
{
#if WINDOWS || XBOX
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main(string[] args)
		{
			using (CollectingThing game = new CollectingThing())
			{
				game.Run();
			}
		}
	}
#endif
}
