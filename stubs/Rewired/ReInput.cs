// Stand-in for the Rewired input library: ReInput.players hands out players whose actions read
// the engine's Input under the action's name.
using System.Collections.Generic;

namespace Rewired
{
	public static class ReInput
	{
		static readonly PlayerHelper s_Players = new PlayerHelper();

		public static PlayerHelper players { get { return s_Players; } }

		public sealed class PlayerHelper
		{
			readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

			internal PlayerHelper() { }

			/// <summary>The same Player each time for one id.</summary>
			public Player GetPlayer(int playerId)
			{
				Player player;
				if( !byId.TryGetValue(playerId, out player) ) {
					player = new Player();
					byId[playerId] = player;
				}
				return player;
			}
		}
	}
}
