// Stand-in for the EZ Camera Shake asset: the game only imports its namespace and uses none of its types.
namespace EZCameraShake
{
	internal static class Placeholder
	{
	}
}
