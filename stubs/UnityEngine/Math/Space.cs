// Stand-in for the engine (UnityEngine): Space, the frame of Transform.Rotate/Translate.

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
