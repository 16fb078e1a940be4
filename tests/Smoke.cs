using Xunit;
public class Smoke
{
	[Fact]
	public void Runs()
	{
		var game = new Game();
		game.ToGraveyard();
		var s = game.Run("wait 10", "show");
		System.IO.File.WriteAllText("/tmp/smoke.txt", game.Log.ToString());
	}
}
